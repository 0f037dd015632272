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

	/// <summary>A copy in which every skill of every character is mastered but the nodes listed.</summary>
	public static string Master(params int[] unmastered)
	{
		string path = Copy();
		var json = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(path));
		foreach (var c in json["character"].AsArray()) {
			var nodes = c["node"].AsArray();
			for (int i = 0; i < nodes.Count; i++)
				foreach (var e in nodes[i]["data"].AsArray())
					e["master"] = System.Array.IndexOf(unmastered, i) < 0;
		}
		File.WriteAllText(path, json.ToJsonString());
		return path;
	}
}
