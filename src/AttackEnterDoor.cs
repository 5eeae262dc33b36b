/*
 * Parses ENTERDOOR commands into door-entry records on the RoomSetting and plays them back through
 * EnterDoorControl. Each record is worked through in turn, sending zombies in through randomly
 * chosen free doors as room opens up among the ten. Call SetUp before Update, and drive Update
 * with the current number of living zombies.
 */
using UnityEngine;

public class AttackEnterDoor : MonoBehaviour {
    public const string name = "AttackEnter";
    public const string help = "ENTERDOOR {GROUP_x} {MODE=RANDOM|ONEBYONE|ATONETIME} {NUM=n} {TIMESCALE=n}";
    const string cmd_define = "ENTERDOOR";
    const string param_mode = "MODE";
    const string param_num = "NUM";
    const string param_timescale = "TIMESCALE";
    
    
    /// <summary>
    /// Returns false when pr.CheckKey rejects the string, leaving the defaults group GROUP_Z, one
    /// zombie, RANDOM and time scale 1. Items from index 2 on are read as key and value, and
    /// unknown keys are skipped. A bad mode name or number makes Parse throw.
    /// </summary>
    public static bool SetupCmd(
        string cmdString,
        out AttackGroup group,
        out int num,
        out ZombieEnterDoorData.MODE mode,
        out float timescale
    )
    {
        group = AttackGroup.GROUP_Z;
        num = 1;
        mode = ZombieEnterDoorData.MODE.RANDOM;
        timescale = 1.0f;
        
        if(!pr.CheckKey(cmd_define,cmdString))
        {
            return false;
        }
        
        string[] items = pr.Split(cmdString);
        group = pr.GetGroup(items);
        
        for (int i = 2 ; i < items.Length ; i++)
        {
            string s_val = items[i];
            string[] sep_val = pr.GetKey(s_val);
            if(sep_val[0] == param_mode)
            {
                mode = (ZombieEnterDoorData.MODE)System.Enum.Parse(typeof(ZombieEnterDoorData.MODE),sep_val[1]);
            }
            else if(sep_val[0] == param_num)
            {
                num = int.Parse(sep_val[1]);
            }
            else if(sep_val[0] == param_timescale)
            {
                timescale = float.Parse(sep_val[1]);
            }
        }
        return true;
    }
    
    public static void Setup(
        AttackGroup group,
        int num,
        ZombieEnterDoorData.MODE mode,
        float timescale,
        ref RoomSetting rs
    )
    {
        ZombieEnterDoorData ed = new ZombieEnterDoorData();
        ed.group = group;
        ed.mode = mode;
        ed.numOfZombies = num;
        ed.timescale = timescale;
        
        rs.SetEnterFoorData(ed);
    }

	[System.Serializable]
	public class EnterDoorControl
	{
		class Data
		{
			public string name;
			public Vector3 pos;
			public Vector3 dir;

			public float starttime;
			/// <summary>
			/// A door counts as busy for one second of game time after StartUsing; at Time.time 10
			/// it stays busy until 11.
			/// </summary>
			static float s_usingTime = 1.0f;
			public void StartUsing()
			{
				starttime = Time.time;
			}
			public bool CheckUsing()
			{
				return (Time.time - starttime) < s_usingTime?true:false;
			}
		}

		RoomSetting m_rs;
		int m_index;
		ZombieEnterDoorData m_edd;
		int m_numOfShowedUp;
		Data[] m_doorList;
		enum STATUS{PROPAGATE,CHECK};
		STATUS m_status;

		/// <summary>
		/// Starts at record 0 and builds one free Data per door from the lists GetAllDoorPositions
		/// returns.
		/// </summary>
		public void SetUp(RoomSetting rs)
		{
			m_status = STATUS.CHECK;
			m_rs = rs;
			m_index = 0;
			m_numOfShowedUp = 0;
			m_edd = m_rs.GetEnterDoorData(m_index);

			string[] name;
			Vector3[] pos;
			Vector3[] dir;
			S.V.LevelManager.m_mapRead.GetAllDoorPositions(out name, out pos, out dir);
			m_doorList = new Data[name.Length];
			for(int i=0;i<name.Length;i++)
			{
				m_doorList[i] = new Data();
				m_doorList[i].name = name[i];
				m_doorList[i].pos = pos[i];
				m_doorList[i].dir = dir[i];
				m_doorList[i].starttime = 0;
			}
		}

		public float GetTimeScale()
		{
			return m_edd.timescale;
		}

		/// <summary>
		/// Returns early when there is no current record, when all ten are alive, or while a batch
		/// is being sent; 7 alive gives 3 dead.
		/// </summary>
		public void Update(int numOfAlives)
		{
			if(m_edd == null)
			{
				return;
			}
			if(numOfAlives == 10)
			{
				return;
			}			
			int numOfDead = 10 - numOfAlives;
			if(m_status == STATUS.PROPAGATE)
			{
				return;
			}

			int numToEnter = 0;
			switch(m_edd.mode)
			{
			case ZombieEnterDoorData.MODE.RANDOM:
				// Picks 0, 1 or 2.
				numToEnter = Random.Range(0,3);
				break;
			case ZombieEnterDoorData.MODE.ONEBYONE:
				numToEnter = 1;
				break;
			case ZombieEnterDoorData.MODE.ATONETIME:
				numToEnter = m_edd.numOfZombies;
				break;
			}
			// No more than the entry has left to send.
			numToEnter = Mathf.Min(numToEnter, m_edd.numOfZombies - m_numOfShowedUp);

			// The batch waits until at least that many have died: ATONETIME with numOfZombies 4,
			// none sent yet and 3 dead waits for the fourth death.
			if(numOfDead < numToEnter)
			{
				return;
			}
			
			//Start Propagate
			m_status = STATUS.PROPAGATE;

			//Not Using Door
			System.Collections.Generic.List<Data> not_using_door = new System.Collections.Generic.List<Data>();
			// Only doors not used within the last second are candidates, so a batch can send fewer
			// zombies than numToEnter.
			foreach(Data d in m_doorList)
			{
				if(!d.CheckUsing())
				{
					not_using_door.Add(d);
				}
			}

			for(int i=0;i<numToEnter;i++)
			{
				if(not_using_door.Count==0)
				{
					break;
				}
				Data d = not_using_door[Random.Range(0,not_using_door.Count)];
				not_using_door.Remove(d);
				d.StartUsing();
				// The zombie index continues after those already counted; m_numOfShowedUp rises
				// only when the passed callback runs.
				S.V.Zombies.StartEnterZombie(
					m_numOfShowedUp+i,
					m_index,
					d.pos,
					d.dir,
					()=>{
						//1人出たよ
						++m_numOfShowedUp;
					}
				);
			}
			m_status = STATUS.CHECK;
			if(m_rs == null || m_rs.GetEnterDoorData(m_index) == null)
			{
				Debug.LogError("Unexpected!");
			}
			else if(m_numOfShowedUp >= m_rs.GetEnterDoorData(m_index).numOfZombies)
			{
				// Once a record's count is reached, the next record is loaded and its count starts
				// at zero; a null record makes Update return early from then on.
				++m_index;
				m_numOfShowedUp = 0;
				m_edd = m_rs.GetEnterDoorData(m_index);
			}
		}
	}
}
