/*
 * Serializable data holders for zombie AI: per-zombie settings, per-group settings with the
 * group's member list, and parameters for fall-down and door-entry appearances. A ZombieAIData
 * reads its group settings through the room setting given to Reset, and treats ALL as GROUP_A.
 */
using UnityEngine;

[System.Serializable]
public class ZombieAIData 
{
	public zbController control;
	public int index;
	public AttackGroup group;
	public Vector3 position;
	public float startAttacktime;
	public float attackspeed;
	public float showUpTime;
    // グループ属性によってAIの属性が変わるが
    // その属性を変えるのが面倒くさい（初期値を設定するだけなので）
    // グループデータを参照しに行くことになった
    RoomSetting roomSetting;

    /// <summary>
    /// An entry in ALL reads GROUP_A's data. Reset must run first, because the room setting is only
    /// assigned there.
    /// </summary>
    public ZombieAIGroupData GetGroupData() 
    {
        AttackGroup groupId = (group == AttackGroup.ALL) ? AttackGroup.GROUP_A : group;
        return roomSetting.GetGroupData(groupId);
    }
	
	public void Reset(RoomSetting rs) 
	{
		index = -1;
		group = AttackGroup.ALL;
		position = Vector3.zero;
        roomSetting = rs; // groupを参照

        // Reset leaves control and showUpTime untouched.
        startAttacktime = 3.0f;
		attackspeed = 1.0f;
	}
}

[System.Serializable]
public class ZombieAIGroupData
{
    public AttackGroup group;
	public GROUP_ATRIBUTE attrib;
    public float startTime;
    public float interval;
    public int restTrigger;
    public ZombieAIData[] list;		

}

[System.Serializable]
public class ZombieFalldownData
{
	public enum STATE
	{
		NONE,
		WORKING,
		DONE,
	}
	public AttackGroup group;
	public int rest;
	public int num_random;
	public int num_front;
	public int num_side;
	public float interval;
	public STATE state;
 
}

[System.Serializable]
public class ZombieEnterDoorData
{
    public enum MODE
    {
        RANDOM,
        ONEBYONE,
        ATONETIME,
    }
    public AttackGroup group;
    public MODE mode;
    public int numOfZombies;
    public float timescale;
}
