using UnityEngine;

/// <summary>
/// A fuse that counts delayTime down each frame, then plays the sound, applies damage and force
/// within rayRadius, and removes itself.
/// </summary>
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
	
		// CalculateDelay snaps negative values to 0, so this exact comparison is reached once the
		// fuse runs out.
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
		Collider[] rh = Physics.OverlapSphere(transform.position, rayRadius, thisMask);
		foreach(Collider r in rh)
		{
			if(r.collider)
			{
				if(r.collider.CompareTag("Flesh"))
				{
				// Flesh gets the fixed 120 damage and an impulse away from the blast. The same
				// force is also passed to RagdollPart receivers.
				r.collider.SendMessageUpwards("Damage", 120, SendMessageOptions.DontRequireReceiver);
				if(r.rigidbody)				
				{					
					Vector3 dir = r.transform.position - transform.position;
					Vector3 point = r.ClosestPointOnBounds(transform.position);
					r.collider.rigidbody.AddForceAtPosition(dir.normalized * fleshForce, point, ForceMode.Impulse);
					r.collider.SendMessage("SendPos", point, SendMessageOptions.DontRequireReceiver);
					r.collider.SendMessage("SendForce", dir.normalized* fleshForce, SendMessageOptions.DontRequireReceiver);
					Destroy(gameObject);
				}
				}
				else
				{
				if(r.rigidbody)
					{
					r.rigidbody.AddExplosionForce(explosiveForce, transform.position, rayRadius, upwardsForce, ForceMode.Impulse);
					Destroy(gameObject);
					}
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
