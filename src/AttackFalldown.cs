/*
 * Parses FALLDOWN commands into falldown records on the RoomSetting, and FalldownControl steps
 * through those records for roof rooms. When the living count drops to a record's rest value, it
 * starts a revive wave, and the wave's callback moves on to the next record.
 */
using UnityEngine;

[System.Serializable]
public class AttackFalldown
{
    public const string name = "AttackSelect";
    public const string help = "FALLDOWN {GROUP_x} [REST=n] [[RANDOM|FRONT|SIDE=n]..] INTERVAL=n";
    const string cmd_define = "FALLDOWN";
    const string param_rest = "REST";
    const string param_random = "RANDOM";
    const string param_front = "FRONT";
    const string param_side = "SIDE";
    const string param_interval = "INTERVAL";
    
    /// <summary>
    /// Returns false when pr.CheckKey rejects the string, leaving group GROUP_Z, rest 0, one each
    /// of random, front and side, and interval 0.1; later items override these by key.
    /// </summary>
    public static bool SetupCmd(
        string cmdString,
        out AttackGroup group,
        out int num_rest,
        out int num_random,
        out int num_front,
        out int num_side,
        out float interval
    )
    {
        group = AttackGroup.GROUP_Z;
        num_rest = 0;
        num_random = 1;
        num_front = 1;
        num_side = 1;
        interval = 0.1f;
        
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
            if(sep_val[0] == param_rest)
            {
                num_rest = int.Parse(sep_val[1]);
            }
            else if(sep_val[0] == param_random)
            {
                num_random = int.Parse(sep_val[1]);
            }
            else if(sep_val[0] == param_front)
            {
                num_front = int.Parse(sep_val[1]);
            }
            else if(sep_val[0] == param_side)
            {
                num_side = int.Parse(sep_val[1]);
            }
            else if(sep_val[0] == param_interval)
            {
                interval = float.Parse(sep_val[1]);
            }
        }
        return true;
    }
    
    public static void Setup(
        AttackGroup group,
        int rest,
        int num_random,
        int num_front,
        int num_side,
        float interval,
        ref RoomSetting rs
    )
    {
        ZombieFalldownData fd = new ZombieFalldownData();
        fd.group = group;
        fd.rest = rest;
        fd.num_random = num_random;
        fd.num_side = num_side;
        fd.num_front = num_front;
        fd.interval = interval;
        fd.state = ZombieFalldownData.STATE.NONE;
        
        rs.SetFallDownData(fd);
    }

	[System.Serializable]
	public class FalldownControl
	{
			bool m_bEnable;
			RoomSetting m_rs;
			int m_index;
			ZombieFalldownData m_fd;
			enum STATUS{PROPAGATE,CHECK};
			STATUS m_status;
			
			public void Setup(
				RoomSetting rs
			)
			{
                // Only ROOF rooms enable the control; elsewhere m_rs stays unset, and Update and
                // CheckEnd return at once.
                m_bEnable = (rs.roomType == RoomType.ROOF);
                if(!m_bEnable)
                {
                    return;
				}
                m_status = STATUS.CHECK;
				m_rs = rs;
				m_index = 0;
				m_fd = m_rs.GetFalldownData(m_index);
			}

			public bool CheckEnd(int numOfAlive)
			{
				if(!m_bEnable)
				{
					return false;
				}
				if(m_status == STATUS.PROPAGATE)
				{
					return false;
				}
				// True once no zombie is alive and m_index is on the last record or past it; with
				// three records that means m_index 2 or more.
				if(numOfAlive == 0 && m_index+1 >= m_rs.GetFalldownDataCount())
				{
					return true;
				}
				return false;
			}

			public void Update(int numOfAlive)
			{
				if(!m_bEnable)
				{
					return;
				}			
                if(m_status == STATUS.CHECK )
				{
					// A wave starts when the living count is at or below rest, so with rest 2 it
					// starts at 2 alive. Status stays PROPAGATE until the callback advances to the
					// next record, and a null record stops further waves.
					if(m_fd != null && numOfAlive <= m_fd.rest)
					{
	                    m_status = STATUS.PROPAGATE;
						S.V.Zombies.SetupReviveZombies(m_index);
						S.V.Zombies.StartRevivePropagate(()=>{
							++m_index;
							m_fd = m_rs.GetFalldownData(m_index);
							m_status = STATUS.CHECK;
						});
					}
				}
			}
	}
}
