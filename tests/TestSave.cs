using System.IO;

// Every test builds the one scene the engine stand-in holds, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Copies the example's sample save to a fresh file, so a test may change it.</summary>
public static class TestSave
{
	public static string Copy()
	{
		string path = Path.GetTempFileName();
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "save.json"), path, true);
		return path;
	}
}
