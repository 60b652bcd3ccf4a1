using UnityEngine;

public class SENBDLMainCube : MonoBehaviour {

	public Color glowColor;

	void Awake () {
		// Registered on waking, so the orbiting cubes find it from their first Update.
		SENBDLGlobal.mainCube = this;
	}
}
