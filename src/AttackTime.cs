/*
 * Parses a SETTIME command into a group, a start time and an interval, then gives each AI entry of
 * that group a staggered attack start time in random order. SetupCmd falls back to static
 * defaults, and a command aimed at ALL replaces those defaults for later commands. SetUp stores
 * both values on the group data and hands out time slots one entry at a time.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AttackTime 
{
	// SETTIME {ALL|GROUP_x} START=n INTERVAL=n 
	public const string name = "AttackTime";
    public const string help = "SETTIME {ALL|GROUP_x} START=n INTERVAL=n";

    private const string cmd_define = "SETTIME";
    private const string param_start = "START";    
	private const string param_interval = "INTERVAL";    
	
	public static float s_default_starttime;
	public static float s_default_interval;

    /// <summary>
    /// Although this is an instance method, it resets the static defaults that every later SetupCmd
    /// call shares.
    /// </summary>
    public void Reset()
	{
		s_default_starttime = 5.0f;
		s_default_interval = 0.7f;
	}

	public static bool SetupCmd(string cmdString, out AttackGroup group, out float starttime, out float interval)
	{
        group = AttackGroup.ALL;
        starttime = s_default_starttime;
		interval = s_default_interval;

        if (!pr.CheckKey(cmd_define, cmdString)) {
            return false;
        }

        string[] paras = pr.Split(cmdString);

        group = pr.GetGroup(paras);

		for (int i = 2; i < paras.Length; ++i) {
			string param = paras[i];
            string[] param_key = pr.GetKey(param);            
            if(param_key[0]== param_start) {
				starttime = float.Parse(param_key[1]);
			}
			else if(param_key[0]== param_interval) {
            	interval = float.Parse(param_key[1]);
			}
        }

		// Only an ALL command updates the defaults, so a later command that omits START or
		// INTERVAL inherits the values set here.
		if (group == AttackGroup.ALL) {
			s_default_starttime = starttime;
			s_default_interval = interval;
		}

		return true;
	}

	public static void SetUp(AttackGroup opt, float starttime, float interval, ref RoomSetting rs)
	{		
		ZombieAIGroupData gd = rs.GetGroupData(opt);
		gd.startTime = starttime;
		gd.interval = interval;
				
		// AIDataリストの順番を入れ換える
		List<ZombieAIData> list = new List<ZombieAIData>(gd.list);

		// リストから順に取り出して、攻撃攻撃を設定していく
		float time = gd.startTime;
		// Each pass takes a random remaining entry and gives it the next slot. For example, start
		// 5.0, interval 0.7 and three entries give 5.0, 5.7 and 6.4 in shuffled order.
		while (list.Count > 0) {
			ZombieAIData aidata = list[UnityEngine.Random.Range(0, list.Count)];
			aidata.startAttacktime = time;
			
			time += gd.interval;

			// このAIデータは使ったので、リストから除去
			list.Remove(aidata);
		}	
	}
}
