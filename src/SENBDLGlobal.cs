/*
 * Static fields shared across the program: a rotation, a main cube reference and a time scale.
 */
using UnityEngine;

public static class SENBDLGlobal
{
	public static Quaternion sphereOfCubesRotation;
	public static SENBDLMainCube mainCube;
	public static float timeScale;
}
