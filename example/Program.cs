using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds a scene and plays it frame by frame with a scripted session of input.
/// With no argument it plays the game, with "cubes" the cube demo.
/// </summary>
public static class Program
{
	// From, to (game seconds), what is held, and the value for an axis.
	static readonly (float from, float to, object input, float value)[] session =
	{
		(0.5f, 1, "Vertical", 1),          // walk up towards the window
		(1.5f, 1.6f, KeyCode.C, 0),        // crouch
		(2, 2.1f, KeyCode.C, 0),           // and stand again
		(2.5f, 2.6f, "Jump", 0),
		(3, 3.3f, "Mouse X", 1),           // look around and back
		(3.3f, 3.6f, "Mouse X", -1),
		(4, 4.1f, "R Bumper", 0),          // a little more sensitivity
		(6.5f, 8.5f, 1, 0),                // aim at the first wave
		(7, 7.5f, 0, 0),                   // and fire the rifle
		(9, 9.1f, KeyCode.R, 0),           // reload
		(10, 10.01f, "Mouse ScrollWheel", -1), // the burst rifle
		(10.5f, 11, 0, 0),
		(11.5f, 11.51f, "Mouse ScrollWheel", -1), // the shotgun
		(12, 12.1f, 0, 0),
		(13, 13.01f, "Mouse ScrollWheel", -1), // the axe
		(13.5f, 13.6f, 0, 0),
		(14.5f, 14.51f, "Mouse ScrollWheel", -1), // back to the rifle
		(15, 15.3f, 2, 0),                 // throw a grenade
		(19, 21, 1, 0),                    // aim at the second wave
		(19.5f, 19.8f, 0, 0),
		(22, 22.1f, KeyCode.R, 0),
	};

	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "cubes")
			Cubes();
		else
			Game();
	}

	static void Game()
	{
		GameScene scene = GameScene.Build();
		var killed = new HashSet<GameObject>();
		for (int frame = 1; frame <= 60 * 50; frame++)
		{
			float t = frame / 60f;
			Input.held.Clear();
			Input.axes.Clear();
			foreach (var s in session.Where(s => t >= s.from && t < s.to))
			{
				if (s.value != 0) Input.axes[(string)s.input] = s.value;
				else Input.held.Add(s.input);
			}
			Host.Step();
			foreach (GameObject z in GameObject.FindGameObjectsWithTag("Enemy"))
				if (z.GetComponent<EnemyStats>().health <= 0) killed.Add(z);
			if (frame % 60 == 0)
				Console.WriteLine("{0,3}s | {1} | zombies killed {2}, window planks {3}, player health {4}{5}", frame / 60,
					string.Join(" | ", GUI.drawn.Where(d => d.text != null).Select(d => d.text)), killed.Count,
					scene.window.planksOut.Count, scene.status.health, scene.status.isDown ? " (down)" : "");
		}
	}

	static void Cubes()
	{
		CubeScene scene = CubeScene.Build();
		for (int second = 1; second <= 10; second++)
		{
			Host.Run(1);
			Console.WriteLine("{0,2}s | camera at {1:F1} from the origin | {2}", second, scene.cam.transform.position.magnitude,
				string.Join(" ", scene.cubes.Select(c => c.renderer.material.GetColor("_EmissionColor"))));
		}
	}
}
