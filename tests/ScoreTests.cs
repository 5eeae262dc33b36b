using UnityEngine;
using Xunit;

public class ScoreTests : HostTest
{
	[Fact]
	public void ReportedPointsDrainIntoTheScoreAtTheSpeed()
	{
		Make<S>("S");
		ScoreCount sc = Make<ScoreCount>("ScoreCount");
		sc.m_speed = 10;
		Host.Frame();
		sc.Report(ScoreCount.REPORT.HEAD_DEAD);
		sc.Report(ScoreCount.REPORT.HEAD_DEAD);
		sc.Report(ScoreCount.REPORT.HEAD_DEAD);
		// 100, then 150 and 200 for heads in a row: 450 owed, drained at ten times the speed while over 100.
		Host.RunSeconds(1);
		Assert.Equal(100, S.V.Score);
		Host.RunSeconds(20);
		Assert.Equal(450, S.V.Score);
	}
}
