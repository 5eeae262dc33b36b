// The example: plays the host's part (the menu, the play and score scenes, the ranking page) around the game's scripts,
// for the level and the parts hit given on the command line.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 5)
		{
			Console.WriteLine("usage: Example LEVEL ARMS LEGS BODIES HEADS");
			return 2;
		}
		int level = int.Parse(args[0]);
		Host.Reset();

		// The menu: the level choice starts a new game.
		new GameObject("HtmlGui").AddComponent<HtmlGui>();
		HtmlGui.Goto("LEVEL", level);

		// The play scene: the level table and the attack scripts, then the first floor's plan.
		LevelManager levels = new GameObject("LevelManager").AddComponent<LevelManager>();
		new GameObject("CmdProvider").AddComponent<CmdProvider>();
		Host.Frame();
		RoomSetting room = level < 0 ? null : levels.GetFirstFloorRoomSetting();
		if (room == null)
		{
			Console.WriteLine("Level " + level + " has no row in the level table (rows 0 to " + (levels.m_buildingData.roomSettings.Length - 1) + ").");
			return 1;
		}
		ZombieAIData[] plan = Attack.CreateAIData_Default(room);
		Attack.ModifyAIData(room.cmd, ref plan, ref room);
		Console.WriteLine("Level " + level + ": " + room.roomType + " room, map " + room.mapType + ", attack script " + room.cmd);
		foreach (ZombieAIGroupData group in room.GetGroupDataAll())
		{
			if (group.list == null || group.list.Length == 0)
			{
				continue;
			}
			Console.WriteLine("  " + group.group + " (" + group.attrib + ")" + (group.restTrigger > 0 ? ", attacks when " + group.restTrigger + " or fewer are alive" : ""));
			foreach (ZombieAIData z in group.list)
			{
				Console.WriteLine("    zombie " + z.index + ": attacks at " + z.startAttacktime.ToString("0.0") + " s, speed " + z.attackspeed.ToString("0.0"));
			}
		}

		// The score scene: the tally of the parts hit.
		Play.m_numArms = int.Parse(args[1]);
		Play.m_numLegs = int.Parse(args[2]);
		Play.m_numBodys = int.Parse(args[3]);
		Play.m_numHeads = int.Parse(args[4]);
		HWOBJ page = new GameObject("HWOBJ").AddComponent<HWOBJ>();
		GameObject counter = new GameObject("Counter");
		counter.AddComponent<MeshRenderer>();
		counter.AddComponent<Count_Controller>().m_count_nR = counter.AddComponent<Count_nR>();
		GameObject sender = new GameObject("SetScore");
		sender.AddComponent<setscore>();
		sender.AddComponent<exec_setscore>();
		HtmlScore.START();
		Host.RunUntil(() => { HtmlScore.Update(page, counter); return page.TOOL.texts["hs"].Contains("="); });
		Console.WriteLine("Score tally:");
		foreach (string id in new string[] { "as", "ls", "bs", "hs" })
		{
			Console.WriteLine("  " + page.TOOL.texts[id]);
		}
		Console.WriteLine("  TOTAL " + counter.GetComponent<Count_Controller>().m_value);

		// The end of the game sends the score, and the ranking page is shown.
		HtmlScore.END(page);
		Host.RunUntil(() => Application.loadedLevelName == "Ranking");
		Host.Frame();
		page = new GameObject("HWOBJ").AddComponent<HWOBJ>();
		ranking.START(page, 0);
		Host.RunUntil(() => page.location.href != "");
		Console.WriteLine("Ranking page (" + page.location.href + "):");
		ranking.TITLE(page);
		ranking.CHANGE(page);
		ranking.INFO(page);
		ranking.CREATETABLE(page);
		Console.WriteLine(page.document.html.Replace("<br>", "\n").Replace("</tr>", "\n"));
		return 0;
	}
}
