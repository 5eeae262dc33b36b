// Stands in for iTween, the third-party Unity tweening plug-in: MoveTo with the keys "position", "time" and "easetype".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine }

	Vector3 m_from;
	Vector3 m_to;
	float m_time;
	float m_elapsed;
	EaseType m_ease;

	/// Moves the object from where it is to the position over the time, on scaled time, with the ease.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_from = target.transform.position;
		tween.m_to = (Vector3)args["position"];
		tween.m_time = System.Convert.ToSingle(args["time"]);
		tween.m_ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float t = m_time <= 0 ? 1 : Mathf.Clamp01(m_elapsed / m_time);
		float e = m_ease == EaseType.easeInSine ? 1 - Mathf.Cos(t * Mathf.PI / 2) : t;
		transform.position = m_from + (m_to - m_from) * e;
		if (t >= 1)
		{
			Destroy(this);
		}
	}
}
