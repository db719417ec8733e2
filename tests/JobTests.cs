using Xunit;

/// <summary>
/// The jobs, played from the player as a user plays them, each run in its own process.
/// </summary>
public class JobTests
{
	[Fact]
	public void Launch_runs_the_script_without_exception()
	{
		string l_output = PlayerRun.Play("wait 1;quit");

		Assert.StartsWith("[level] LoadingScene", l_output);
		Assert.Contains("[player] quit", l_output);
		Assert.DoesNotContain("[exception]", l_output);
	}
}
