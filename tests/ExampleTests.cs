/*
 * Runs the Example assembly's entry point with the arguments 3 to 7 while console output goes to a
 * string, then checks the exit code and lines of the printed plan, tally and ranking.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ExampleTests : HostTest
{
	[Fact]
	public void StartPrintsThePlanTheTallyAndTheRankingWithTheScoreSent()
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		object rc;
		try
		{
			rc = Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new[] { "3", "4", "5", "6", "7" } });
		}
		finally
		{
			// Restoring the writer in finally keeps an exception from the entry point from leaving
			// later output redirected.
			Console.SetOut(console);
		}
		Assert.Equal(0, rc);
		string text = output.ToString();
		Assert.Contains("Level 3: CONCRETE room, map Random_NoEquip_1, attack script [LV3]", text);
		Assert.Contains("GROUP_B (STANDUP), attacks when 1 or fewer are alive", text);
		Assert.Contains("HEADS 7 x 1000 = 7000", text);
		Assert.Contains("TOTAL 9400", text);
		Assert.Contains("BEST :9400 p", text);
	}
}
