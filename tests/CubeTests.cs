/*
 * Builds the cube scene and, over thirty one-second steps, checks that the camera stays 15 to 50
 * units from the origin while looking at it, and that each cube's emission colour divided by its
 * alpha keeps one fixed hue that its light shares.
 */
using UnityEngine;
using Xunit;

public class CubeTests
{
	[Fact]
	public void CubesGlowInTheComplementAndTheCameraCircles()
	{
		CubeScene s = CubeScene.Build();
		for (int second = 0; second < 30; second++)
		{
			Host.Run(1);
			Vector3 camera = s.cam.transform.position;
			Assert.InRange(camera.magnitude, 14.999f, 50.001f);
			Assert.True(Vector3.Angle(s.cam.transform.forward, -camera) < 0.1f);
			foreach (SENBDLGlowingOrbitingCube cube in s.cubes)
			{
				// The complement of (1, 0.5, 0.2) lerped 10% toward white, times the pulse.
				Color c = cube.renderer.material.GetColor("_EmissionColor");
				Assert.InRange(c.a, 0.0004f, 1);
				Assert.Equal(0.1f, c.r / c.a, 3);
				Assert.Equal(0.55f, c.g / c.a, 3);
				Assert.Equal(0.82f, c.b / c.a, 3);
				Assert.Equal(c, cube.light.color);
			}
		}
	}
}
