using UnityEngine;
using System.Collections;

// Coroutines that set a value each frame over the given seconds and end exactly on the target.
public static class Move {

	// Calls act with the progress 0..1 each frame, last with exactly 1; no time sets it at once.
	static IEnumerator Step(float sec, bool realtime, System.Action<float> act)
	{
		float t = 0;
		while (t < sec)
		{
			act(t / sec);
			float now = Time.realtimeSinceStartup;
			yield return null;
			t += realtime ? Time.realtimeSinceStartup - now : Time.deltaTime;
		}
		act(1);
	}

	// Exact on both ends.
	static Vector3 Lerp(Vector3 a, Vector3 b, float p)
	{
		return a * (1 - p) + b * p;
	}

	static Quaternion Slerp(Quaternion a, Quaternion b, float p)
	{
		return p < 1 ? Quaternion.Slerp(a, b, p) : b;
	}

	public static IEnumerator linear_float(float from, float to, float sec, System.Action<float> act)
	{
		return Step(sec, false, p => act(from * (1 - p) + to * p));
	}

	public static IEnumerator linear_float_realtime(float from, float to, float sec, System.Action<float> act)
	{
		return Step(sec, true, p => act(from * (1 - p) + to * p));
	}

	public static IEnumerator linear_Vector3(Vector3 from, Vector3 to, float sec, System.Action<Vector3> act)
	{
		return Step(sec, false, p => act(Lerp(from, to, p)));
	}

	public static IEnumerator linear_Quatanion(Quaternion from, Quaternion to, float sec, System.Action<Quaternion> act)
	{
		return Step(sec, false, p => act(Slerp(from, to, p)));
	}

	// From one transform's place to the other's, both taken now.
	public static IEnumerator linear_Transform(Transform from, Transform to, float sec, System.Action<Vector3, Quaternion> act)
	{
		Vector3 p0 = from.position;
		Vector3 p1 = to.position;
		Quaternion q0 = from.rotation;
		Quaternion q1 = to.rotation;
		return Step(sec, false, p => act(Lerp(p0, p1, p), Slerp(q0, q1, p)));
	}

	// Moves from start to end at speed units a second.
	public class linear {

		private Vector3 m_start;
		private Vector3 m_end;
		private float m_speed;

		public void Init(Vector3 start, Vector3 end, float speed)
		{
			m_start = start;
			m_end = end;
			m_speed = speed;
		}

		// Passes the value and its progress 0..1.
		public IEnumerator Coroutine(System.Action<Vector3, float> act)
		{
			return Step(Vector3.Distance(m_start, m_end) / m_speed, false, p => act(Lerp(m_start, m_end, p), p));
		}
	}
}
