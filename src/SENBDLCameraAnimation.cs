/*
 * Flies the camera around the origin along a rotation chosen at random on start, moving in and out
 * on a 30-second cycle while always facing the origin.
 */
using UnityEngine;

public class SENBDLCameraAnimation : MonoBehaviour {

	private Vector3 randomRotation;
	private Vector3 randomModRotation;

	void Start () {
		randomRotation = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
		randomRotation = Vector3.Normalize(randomRotation);

		randomModRotation = new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f));
		randomModRotation = Vector3.Normalize(randomModRotation);
	}

	void Update () {
		// The radius is 50 at time 0, 15 at 15 s and 50 again at 30 s.
		float radius = 15.0f + Mathf.Pow((Mathf.Cos(Time.time*Mathf.PI/15.0f) * 0.5f + 0.5f), 3.0f) * 35;
		Vector3 pos = Quaternion.Euler(randomRotation * Time.time * 25.0f) * (Vector3.up * radius);
		transform.position = pos;
		transform.LookAt(Vector3.zero);
	}
}
