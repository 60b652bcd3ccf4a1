/*
 * Makes a cube glow and pulse in the complement of the main cube's glow colour, feeding one colour
 * to both its emissive material and its light. Each cube picks its own pulse rate and phase, so
 * cubes flicker out of step.
 */
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour {
	
	private float pulseSpeed;
	private float phase;

	private Vector3 Vec3(float x) 
	{
		return new Vector3(x, x, x);
	}

	void Start () {
		transform.localScale = Vec3(1.5f);
		pulseSpeed = Random.Range(4.0f, 8.0f);
		phase = Random.Range(0.0f, 2*Mathf.PI);
	}
	
	void Update () {
		// Make the light color deviate from the global one to create nice variation
		Color mainLightColor = SENBDLGlobal.mainCube.glowColor;
		// Example: a main colour of (0.2, 0.6, 1) inverts to (0.8, 0.4, 0), and the 10% blend
		// toward white then gives (0.82, 0.46, 0.1).
		mainLightColor.r = 1 - mainLightColor.r;
		mainLightColor.g = 1 - mainLightColor.g;
		mainLightColor.b = 1 - mainLightColor.b;
		Color modLightColor = Color.Lerp(mainLightColor, Color.white, 0.1f);
		
		// The squared factor runs from 0.0004 at a sine of -1 up to 1 at +1, so the glow nearly
		// vanishes at its dimmest.
		modLightColor *= Mathf.Pow(Mathf.Sin(Time.time * pulseSpeed + phase) * 0.49f + 0.51f, 2);
		
		renderer.material.SetColor("_EmissionColor", modLightColor);
		light.color = modLightColor;
	}
}
