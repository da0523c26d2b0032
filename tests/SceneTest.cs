using DG.Tweening;
using UnityEngine;
using Xunit;

// The scene and PlayerPrefs are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads one of the example's scenes afresh, on a new save, as the program does.
/// </summary>
public abstract class SceneTest
{
	protected static void Load(string scene)
	{
		DOTween.KillAll();
		PlayerPrefs.DeleteAll();
		Program.Register();
		Application.LoadLevel(scene);
		EngineLoop.Step();
	}

	protected static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	// A command typed to the example; it must be one it knows.
	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Assert.True(Program.Execute(command), command);
	}
}
