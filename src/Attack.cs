/*
 * Builds the per-zombie AI entries for a room and fills the room's group data from a script of
 * commands. ModifyAIData resets every group, gives the ALL group the full entry list, then feeds
 * each command string to six parsers. SELECT commands move entries out of ALL into named groups,
 * and the other parsers write their results into the RoomSetting. The Roof and Door builders then
 * read falldown and door records back from that RoomSetting.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attack
{
	/// <summary>
	/// Makes ten entries indexed 0 to 9, each reset from rs and placed at the origin.
	/// </summary>
	public static ZombieAIData[] CreateAIData_Default(RoomSetting rs)
	{
		List<ZombieAIData> ai_list = new List<ZombieAIData>();
		for(int i=0;i<10;i++)
		{
			ZombieAIData d = new ZombieAIData();
			d.Reset(rs);
			d.index = i;
			d.position = Vector3.zero;
			ai_list.Add(d);
		}
		return ai_list.ToArray();
	}
	
	/// <summary>
	/// Rebuilds every group except NONE with the defaults (start at 5 s, one second apart), then
	/// applies each command in order; later commands overwrite earlier ones.
	/// </summary>
	public static void ModifyAIData(string i_cmd, ref ZombieAIData[] zbAdList, ref RoomSetting rs)
	{
		Debug.Log("ModifyAIData - cmd : " + i_cmd);
		const float default_starttime = 5.0f;
		const float default_interval = 1.0f;
		// Builds a group's default record: start at 5 s, interval 1 s, restTrigger 0 and no entry
		// list.
		System.Func<AttackGroup,ZombieAIGroupData> f = (n)=>{
			ZombieAIGroupData gd = new ZombieAIGroupData();
			gd.group = n;
			gd.startTime = default_starttime;
			gd.interval = default_interval;
			gd.restTrigger = 0;
			gd.list = null;
			return gd;
		};
		
		List<ZombieAIGroupData> gd_list = new List<ZombieAIGroupData>();
		// Names are parsed back to values, giving one default record per AttackGroup member except
		// NONE.
		string[] enum_names = System.Enum.GetNames(typeof(AttackGroup));
		foreach(string s in enum_names)
		{
			AttackGroup g = (AttackGroup)System.Enum.Parse(typeof(AttackGroup),s);
			if(g == AttackGroup.NONE)
			{
				continue;
			}
			gd_list.Add(f(g));
		}
		rs.SetGroupData(gd_list.ToArray());
		ZombieAIGroupData gd_all = rs.GetGroupData(AttackGroup.ALL);
		// The ALL group starts with the whole entry array; SELECT later picks only from entries
		// still in ALL.
		gd_all.list = zbAdList;
		Debug.Log(rs.GetGroupData(AttackGroup.ALL).group.ToString());
		
		string[] splitted_cmd = null;
		// A null command is logged and leaves splitted_cmd null, so the loop below throws; an
		// empty string throws here on i_cmd[0].
		if(i_cmd != null && i_cmd[0] == '[')
		{
			string cmd = i_cmd;
			{
				// Spaces and line breaks are turned into '\0' characters, not removed, before
				// CmdProvider.GetCmdSet splits the text.
				cmd = cmd.Replace(' ', '\0');
				cmd = cmd.Replace('\n', '\0');
				cmd = cmd.Replace('\r', '\0');
			}
			
			splitted_cmd = CmdProvider.GetCmdSet(cmd);
		}
		else
		{
			Debug.LogError("Unexpected");
		}
		
		// Each command string is offered to all six parsers; a parser's settings are applied only
		// when its SetupCmd returns true.
		foreach(string s in splitted_cmd)
		{
			{
				AttackGroup group;
				SELECT_BIAS bias;
				int num;
				GROUP_ATRIBUTE atr;
				bool b = AttackSelect.SetupCmd(s,
					out group,
					out bias,
					out num,
					out atr
				);
				if(b)
				{
					AttackSelect.SetUp(
						group,
						bias,
						num,
						atr,
						ref zbAdList,
						ref rs
					);
				}
			}

			{
				AttackGroup group;
				float st, inter;
				bool b = AttackTime.SetupCmd(s,out group,out st,out inter);
				if(b)
				{
					AttackTime.SetUp(
						group,
						st,
						inter,
						ref rs
					);
				}
			}

			{
				AttackGroup group;
				float speed;
				bool b = AttackSpeed.SetupCmd(s,out group,out speed);
				if(b)
				{
					AttackSpeed.SetUp(
						group,
						speed,
						ref rs
					);
				}
			}

			{
				AttackGroup group;
				int num;
				bool b = AttackTrigger.SetupCmd(s,out group,out num);
				if(b)
				{
					AttackTrigger.SetUp(
						group,
						num,
						ref rs
					);
				}
			}

			{
				AttackGroup group;
				float interval;
				int rest, random, front, side;
				bool b = AttackFalldown.SetupCmd(s,out group,out rest, out random, out front,out side, out interval);
				if(b)
				{
					AttackFalldown.Setup(
						group,
						rest,
						random,
						front,
						side,
						interval,
						ref rs
					);
				}
			}

			{
				AttackGroup group;
				ZombieEnterDoorData.MODE mode;
				int num;
				float timescale;
				bool b = AttackEnterDoor.SetupCmd(s,out group,out num,out mode,out timescale);
				if(b)
				{
					AttackEnterDoor.Setup(
						group,
						num,
						mode,
						timescale,
						ref rs
					);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Gives the ten entries the roof record's group and staggered show-up times in random order.
	/// Each entry is drawn once from the remaining indices and gets the next multiple of interval,
	/// so with interval 0.1 the times 0.1 to 1.0 are each used once.
	/// </summary>
	public static ZombieAIData[] CreateAIData_Roof(RoomSetting rs,int roof_index)
	{
		ZombieFalldownData fl = rs.GetFalldownData(roof_index);
		
		List<ZombieAIData> ai_list = new List<ZombieAIData>();
		for(int i=0;i<10;i++)
		{
			ZombieAIData d = new ZombieAIData();
			d.Reset(rs);
			d.group = fl.group;
			d.index = i;
			ai_list.Add(d);
		}
		
		List<int> zb_showup_order = new List<int>();
		for(int i=0;i<10;i++)
		{
			zb_showup_order.Add(i);
		}
		float totalTime = 0.0f;
		for(int i=0;i<10;i++)
		{
			int index = -1;
			int iRnd = Random.Range(0,zb_showup_order.Count);
			index = zb_showup_order[iRnd];
			zb_showup_order.RemoveAt(iRnd);
			
			ZombieAIData d = ai_list[index];
			
			totalTime += fl.interval ;
			d.showUpTime = totalTime;
		}
		
		return ai_list.ToArray();
	}
	
	public static ZombieAIData CreateAIData_Door(RoomSetting rs, int wood_index, Vector3 pos)
	{
		ZombieEnterDoorData d = rs.GetEnterDoorData(wood_index);
		// A missing door record is logged, after which d.group throws.
		if(d == null)
		{
			Debug.LogError("Unexpected!");
		}
		ZombieAIData ai  = new ZombieAIData();
		ai.Reset(rs);
		ai.group = d.group;
		ai.index = 0;
		ai.position = pos;
		return ai;
	}
}
