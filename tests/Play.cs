/*
 * Builds the test scene with its spawner switched off and drives it like a player, putting keys,
 * buttons and axis values into Input for a given time through Host and taking them out afterwards.
 * Input, AudioSource.heard, GUI.drawn and GameObject.all are static and shared, so tests must not
 * run in parallel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scene with device input, as a player would.
static class Play
{
	public static GameScene Scene()
	{
		GameScene s = GameScene.Build();
		s.handler.runSpawner = false;
		Host.Step();
		return s;
	}

	public static void Hold(float seconds, params object[] inputs)
	{
		foreach (object i in inputs) Input.held.Add(i);
		Host.Run(seconds);
		foreach (object i in inputs) Input.held.Remove(i);
	}

	public static void Tap(params object[] inputs)
	{
		// One 1/60 s frame held, then a frame released.
		Hold(1 / 60f, inputs);
		Host.Step();
	}

	public static void Axis(string axis, float value, float seconds)
	{
		Input.axes[axis] = value;
		Host.Run(seconds);
		Input.axes.Remove(axis);
	}

	public static GameObject Zombie(GameScene s, float z)
	{
		GameObject zombie = (GameObject)Object.Instantiate(s.zombie, new Vector3(0, 1, z), Quaternion.Euler(0, 180, 0));
		Host.Step();
		return zombie;
	}

	public static GameObject[] Named(string name) { return GameObject.all.Where(g => g.name == name).ToArray(); }
	public static int Heard(string clip) { return AudioSource.heard.Count(h => h.clip.name == clip); }
	public static bool Drawn(string text) { return GUI.drawn.Any(d => d.text == text); }
}
