/*
 * Fires hitscan shots along this transform's forward axis with random spread. Whatever is hit gets
 * either damage messages or a physics push, plus a decal, particles and a sound picked by the
 * collider's tag. Update sets the spread each frame from the right mouse button. ShootOut casts
 * one ray and ShootOutM casts one per pellet. Each cast stores its result in the static hit, and
 * BulletHole, Sparks and ImpactSound all read that field, so they only make sense right after a
 * successful cast.
 */
using UnityEngine;

public class CamShoot : MonoBehaviour {
	
	public GameObject metalParticles;
	public GameObject woodParticles;
	public GameObject concreteParticles;
	public GameObject dirtParticles;
	public GameObject glassParticles;
	public GameObject fleshParticles;
	
	/// <summary>
	/// Sent with SetElement before the Damage message. SendMessageUpwards runs receivers
	/// immediately, so a receiver has the element before the damage arrives.
	/// </summary>
	public int elementToSend;
	/// <summary>
	/// Lifts the bullet-hole decal this far along the surface normal, so it sits just in front of
	/// the surface rather than in it.
	/// </summary>
	float decalOffset = 0.01f;
	
		public GameObject bullerHole;
	/// <summary>
	/// Overwritten every Update: aimSpread while the right mouse button is held, hipSpread
	/// otherwise. Start sets hipSpread so that a shot fired before the first Update still has a
	/// spread.
	/// </summary>
	public float spFactor;
	public float aimSpread = 0.02f;
	public float hipSpread = 0.05f;
	
	/// <summary>
	/// Static, so one value is shared by every CamShoot instance, and each cast overwrites the
	/// last.
	/// </summary>
	public static RaycastHit hit;
	
	public LayerMask lMask;
	
	Transform myTransform;
	
	int damageSender; 
	public float weaponForce;
	
	public int pellets;
	public AudioClip[] woodSound;
	public AudioClip[] metalSound;
	public AudioClip[] metalThinSound;
	public AudioClip[] dirtSound;
	public AudioClip[] concreteSound;
	public AudioClip[] glassSound;
	public AudioClip[] fleshSound;
	
	void Start () {
	myTransform = transform;
	spFactor = hipSpread;
	}
	void Update()
	{
		if(Input.GetMouseButton(1))
		{
		spFactor = aimSpread;
		}
		
		else
		{
		spFactor = hipSpread;
		}
	}
	
	public void ShootOut(float distance)
	{
		Vector3 rayDir = myTransform.forward; 
		
		// Each component of forward gets its own uniform offset in [-spFactor, spFactor], and the
		// vector is not renormalized. For example, (0,0,1) with spFactor 0.05 can become
		// (0.05,-0.03,0.98), a tilt of roughly 3.4 degrees.
		rayDir.x += Random.Range( -spFactor , spFactor);
		rayDir.y += Random.Range( -spFactor , spFactor);
		rayDir.z += Random.Range( -spFactor , spFactor);
		
		if(Physics.Raycast(myTransform.position, rayDir, out hit, distance, lMask))
		{
		if(hit.collider)
		{
			if(hit.collider.CompareTag("Flesh"))
			{
				// Flesh targets get messages up the hierarchy with a fixed 120 damage.
				// DontRequireReceiver means a target with no handler raises no error.
				hit.collider.SendMessageUpwards("SetElement", elementToSend, SendMessageOptions.DontRequireReceiver);
				hit.collider.SendMessageUpwards("Damage", 120, SendMessageOptions.DontRequireReceiver);
				if(hit.collider.rigidbody)
				{				
				// The push direction runs from the shooter to the part's centre, not along the
				// ray. SendPos goes before SendForce so a receiver such as RagdollPart has the
				// position stored before it applies the force on its next FixedUpdate.
				Vector3 dir = hit.collider.transform.position - myTransform.position;
				
				hit.collider.SendMessage("SendPos", hit.point, SendMessageOptions.DontRequireReceiver);
				hit.collider.SendMessage("SendForce", dir.normalized* weaponForce, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				if(hit.collider.rigidbody)
				{
				Vector3 dir = hit.collider.transform.position - myTransform.position;	
				// Non-flesh rigidbodies are pushed here directly with an impulse at the exact hit
				// point.
				hit.collider.rigidbody.AddForceAtPosition(dir.normalized* weaponForce, hit.point, ForceMode.Impulse);
				}
			}
		
			BulletHole();
		
			// Hits on the shooter's own root collider get no particles or sound; BulletHole makes
			// the same check itself.
			if(hit.collider != myTransform.root.collider)
			{			
				Sparks();
				ImpactSound();
			}
			}
		}
	}
	public void ShootOutM(float distance)
	{
		Vector3 rayDir = myTransform.forward;
		
		for(int i = 0; i < pellets; i++)
		{
			// Reset for each pellet so the offsets don't pile up across iterations. A pellets
			// value of zero or less casts nothing, and hit ends up holding the last pellet's
			// result.
			rayDir = myTransform.forward;
			rayDir.x += Random.Range( -spFactor , spFactor);
			rayDir.y += Random.Range( -spFactor , spFactor);
			rayDir.z += Random.Range( -spFactor , spFactor);

			if(Physics.Raycast(myTransform.position, rayDir, out hit, distance, lMask))
			{
		if(hit.collider)
		{
			if(hit.collider.CompareTag("Flesh"))
			{
				hit.collider.SendMessageUpwards("SetElement", elementToSend, SendMessageOptions.DontRequireReceiver);
				hit.collider.SendMessageUpwards("Damage", 120, SendMessageOptions.DontRequireReceiver);
				if(hit.collider.rigidbody)
				{				
				Vector3 dir = hit.collider.transform.position - myTransform.position;
					
				hit.collider.SendMessage("SendPos", hit.point, SendMessageOptions.DontRequireReceiver);
					hit.collider.SendMessage("SendForce", dir.normalized* weaponForce, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				if(hit.collider.rigidbody)
				{
				Vector3 dir = hit.collider.transform.position - myTransform.position;	
				hit.collider.rigidbody.AddForceAtPosition(dir.normalized* weaponForce, hit.point, ForceMode.Impulse);
				}
			}
			BulletHole();
			if(hit.collider != myTransform.root.collider)
			{
				Sparks();
				ImpactSound();
			}
			}
		}
		}
	}
	public void BulletHole()
	{	
		if(hit.collider != myTransform.root.collider)
		{
			// The decal faces out along the normal and is parented to the hit transform so it
			// moves with that object. Nothing here ever destroys it.
			GameObject tempBh = Instantiate(bullerHole, hit.point + hit.normal * decalOffset 
			                                  , Quaternion.LookRotation(hit.normal, Vector3.up)) as GameObject;
			tempBh.transform.parent = hit.transform;	
		}
	}			
	void Sparks()
	{
		// Each branch spawns one particle effect that is destroyed after 1 second. Untagged
		// surfaces count as dirt and Player hits get flesh particles. Tags with no branch get
		// nothing.
		if(hit.collider.CompareTag("Metal") || hit.collider.CompareTag("Metalthin"))
		{
			GameObject temppN = Instantiate(metalParticles, hit.point,
				Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
			Destroy(temppN, 1);
		}
		else if(hit.collider.CompareTag("Wood"))
		{
			GameObject temppH = Instantiate(woodParticles, hit.point,
				Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
			Destroy(temppH, 1);
		}
		else if(hit.collider.CompareTag("Dirt") || hit.collider.CompareTag("Untagged"))
		{
			GameObject temppH = Instantiate(dirtParticles, hit.point,
				Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
			Destroy(temppH, 1);
		}
		else if(hit.collider.CompareTag("Glass"))
		{
			GameObject temppH = Instantiate(glassParticles, hit.point,
				Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
			Destroy(temppH, 1);
		}
		else if(hit.collider.CompareTag("Concrete"))
		{
			GameObject temppH = Instantiate(concreteParticles, hit.point,
				Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
			Destroy(temppH, 1);
		}
		else if(hit.collider.CompareTag("Flesh") || hit.collider.CompareTag("Player"))
		{
			GameObject temppH = Instantiate(fleshParticles, hit.point,
				Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
			Destroy(temppH, 1);
		}
	}		
	void ImpactSound()
	{
		// Metal and Metalthin share sparks but have separate clip arrays here. Player hits make no
		// sound. Every array must hold at least one clip for any tag that can be hit, since the
		// index is drawn from 0 to Length.
		if(hit.collider.CompareTag("Wood"))
		{
			AudioSource.PlayClipAtPoint(woodSound[Random.Range(0, woodSound.Length)], hit.point);
		}
		else if(hit.collider.CompareTag("Metal"))
		{
			AudioSource.PlayClipAtPoint(metalSound[Random.Range(0, metalSound.Length)], hit.point);
		}
		else if(hit.collider.CompareTag("Metalthin"))
		{
			AudioSource.PlayClipAtPoint(metalThinSound[Random.Range(0, metalThinSound.Length)], hit.point);
		}
		else if(hit.collider.CompareTag("Dirt")|| hit.collider.CompareTag("Untagged"))
		{
			AudioSource.PlayClipAtPoint(dirtSound[Random.Range(0, dirtSound.Length)], hit.point);
		}
		else if(hit.collider.CompareTag("Concrete"))
		{
			AudioSource.PlayClipAtPoint(concreteSound[Random.Range(0, concreteSound.Length)], hit.point);
		}
		else if(hit.collider.CompareTag("Glass"))
		{
			AudioSource.PlayClipAtPoint(glassSound[Random.Range(0, glassSound.Length)], hit.point);
		}
		else if(hit.collider.CompareTag("Flesh"))
		{
			AudioSource.PlayClipAtPoint(fleshSound[Random.Range(0, fleshSound.Length)], hit.point);
		}
	}
}
