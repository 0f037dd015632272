/*
 * Runs the program on a fresh save copy and expects ParentPig in its output.
 */
using System.IO;
using Xunit;

public class SceneTests
{
	[Fact]
	public void SceneRunsWithoutException()
	{
		var output = new StringWriter();
		Program.Run(TestSave.Copy(), 300, output);
		Assert.Contains("ParentPig", output.ToString());
	}
}
