using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's part, each test in its own data folder.</summary>
static class Host
{
	public static void Start()
	{
		Reset();
		Program.Start();
	}

	public static void Reset()
	{
		var data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PROGRAM_DATA", data);
		EngineHost.Reset();
	}

	public static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Program.Command(command);
	}

	public static bool Shown(string name)
	{
		return EngineHost.SceneObjects.Any(go => go.activeInHierarchy && go.name == name);
	}
}
