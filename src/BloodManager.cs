/*
 * Pools floor and wall blood splatter objects taken from the children of this object's "Floor" and
 * "Wall" containers. OnEnable builds each pool once and parks the pieces offstage and inactive.
 * SetFloorBlood and SetWallBlood activate an unused piece at a given position and parent it to the
 * current room, and Withdraw returns every piece to its container. The index counters push each
 * new splatter one step further than the previous one.
 */
using UnityEngine;

public class BloodManager : MonoBehaviour {
    GameObject m_floor;
    public float m_floorBloodY;
    /// <summary>
    /// Height step per floor splatter placed since the last reset, added on top of m_floorBloodY.
    /// </summary>
    public float m_floorBloodDy;    
    GameObject[] m_floorList;
    int m_floorIndex;

    GameObject m_wall;
    public float m_wallBloodZ;
    /// <summary>
    /// Depth step per wall splatter placed since the last reset, subtracted from m_wallBloodZ.
    /// </summary>
    public float m_wallBloodDz;    
    GameObject[] m_wallList;
    int m_wallIndex;

	void OnEnable() {
        // The counters restart on every enable, but a pool is built only while it is still null or
        // empty.
        m_floorIndex = 0;
        m_wallIndex = 0;

        if (m_floorList == null || m_floorList.Length == 0) {
            m_floor = ca.Find(gameObject, "Floor");
            m_floorList = new GameObject[m_floor.transform.childCount];
            for (int i = 0; i < m_floor.transform.childCount; i++) {
                m_floorList[i] = m_floor.transform.GetChild(i).gameObject;
                m_floorList[i].transform.position = S.Offstage;
                m_floorList[i].SetActiveRecursively(false);
            }
        }

        if (m_wallList == null || m_wallList.Length == 0) {
            m_wall = ca.Find(gameObject, "Wall");
            m_wallList = new GameObject[m_wall.transform.childCount];
            for (int i = 0; i < m_wall.transform.childCount; i++) {
                m_wallList[i] = m_wall.transform.GetChild(i).gameObject;
                m_wallList[i].transform.position = S.Offstage;
                m_wallList[i].SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Pieces parented to a room are moved back under their container here, which lets them be
    /// reused.
    /// </summary>
    public void Withdraw()
    {
        // 血しぶきを保管庫に戻す
        foreach (GameObject o in m_floorList) {
            o.transform.parent = m_floor.transform;
            o.transform.position = S.Offstage;
            o.gameObject.SetActiveRecursively(false);
        }

        foreach (GameObject o in m_wallList) {
            o.transform.parent = m_wall.transform;
            o.transform.position = S.Offstage;
            o.gameObject.SetActiveRecursively(false);
        }

        m_floorIndex = 0;
        m_wallIndex = 0;
    }

    // 血しぶきを配置
    public void SetFloorBlood(Vector3 pos) {
        // Scans from a random start and wraps around to find an inactive piece. For example, with
        // 4 pieces and a start of 2, it checks 2, 3, 0 and 1. If every piece is active, nothing is
        // placed.
        int idx = Random.Range(0, m_floorList.Length-1);
        for (int i = 0; i < m_floorList.Length; ++i) {
            int idx1 = (idx + i + m_floorList.Length * 2) % m_floorList.Length;
            if (m_floorList[idx1].active == false) {
                m_floorList[idx1].SetActiveRecursively(true);
                // Height rises with each splatter. For example, with Y 0.01 and Dy 0.001, the
                // third splatter sits at 0.012.
                m_floorList[idx1].transform.position = new Vector3(pos.x, m_floorBloodY + m_floorIndex * m_floorBloodDy, pos.z);
                m_floorList[idx1].transform.parent = S.V.BilldingManager.GetCurRoom().transform;
                m_floorIndex++;
                break;
            }
        }
    }

	/// <summary>
	/// Unlike the floor version, this scans from the first piece and returns the piece it placed,
	/// or null when all pieces are active.
	/// </summary>
	public GameObject SetWallBlood(Vector3 pos) {
		GameObject retVal = null;
        for (int i = 0; i < m_wallList.Length; ++i) {
            if (m_wallList[i].active == false) {
                m_wallList[i].SetActiveRecursively(true);
                m_wallList[i].transform.position = new Vector3(pos.x, pos.y, m_wallBloodZ - m_wallIndex * m_wallBloodDz);                
                m_wallList[i].transform.parent = S.V.BilldingManager.GetCurRoom().transform;
				retVal = m_wallList[i];
                m_wallIndex++;
                break;
            }
        }
		return retVal;
    }
}
