/*
 * Counts delayTime down to zero, then plays a sound, damages and pushes every collider on thisMask
 * within rayRadius, and destroys its own object.
 */
using UnityEngine;

public class DelayExplosion : MonoBehaviour {
	public float delayTime = 4.0f;
	public LayerMask thisMask;
	public AudioClip explosionSound;
	public float fleshForce = 160.0f;
	public float explosiveForce = 140.0f;
	public float upwardsForce = 20.0f;
	public float rayRadius = 10.0f;
	
	// Update is called once per frame
	void Update () {
		CalculateDelay();
	
		// CalculateDelay clamps overshoot to exactly 0, which is what lets this equality test
		// pass.
		if(delayTime == 0)
		{
			AudioSource.PlayClipAtPoint(explosionSound , transform.position);
			Explode();
			Destroy(gameObject);
		}
	}
	
	void Explode()
	{
		// Collects every collider on thisMask within rayRadius of the fuse position.
		Collider[] colliders = Physics.OverlapSphere(transform.position, rayRadius, thisMask);
		foreach(Collider col in colliders)
		{
			// Flesh gets 120 damage sent up its hierarchy. If it has a rigidbody, it also gets an
			// impulse at the bounds point nearest the blast, plus SendPos and SendForce for
			// ragdoll parts. Destroy is deferred to the end of the frame, so the loop still visits
			// every collider.
			if(col.CompareTag("Flesh"))
			{
			col.SendMessageUpwards("Damage", 120, SendMessageOptions.DontRequireReceiver);
			if(col.rigidbody)				
			{					
				Vector3 dir = col.transform.position - transform.position;
				Vector3 point = col.ClosestPointOnBounds(transform.position);
				col.rigidbody.AddForceAtPosition(dir.normalized * fleshForce, point, ForceMode.Impulse);
				col.SendMessage("SendPos", point, SendMessageOptions.DontRequireReceiver);
				col.SendMessage("SendForce", dir.normalized* fleshForce, SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject);
			}
			}
			else
			{
			if(col.rigidbody)
				{
				// Other rigidbodies get an explosion impulse whose strength falls off over
				// rayRadius, with an upward lift of upwardsForce.
				col.rigidbody.AddExplosionForce(explosiveForce, transform.position, rayRadius, upwardsForce, ForceMode.Impulse);
				Destroy(gameObject);
				}
			}
		}
	}
	
	void CalculateDelay()
	{
		if(delayTime > 0)
		{
			delayTime -= Time.deltaTime;
		}
		if(delayTime < 0)
		{
			delayTime = 0;
		}
	}
}
