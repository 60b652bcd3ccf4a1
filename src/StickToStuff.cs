/*
 * A projectile that sticks on its first collision. It plays a flesh or impact sound and sends 120
 * damage to Flesh. It then removes its Rigidbody and parents itself to what it hit. While a Player
 * is in its trigger and doAction is set, it broadcasts SetThrow with 0 to that player and destroys
 * itself.
 */
using UnityEngine;

public class StickToStuff : MonoBehaviour {
	Transform myTransform;
	public FixedJoint _fixJoint;
	public AudioClip impactSound;
	public AudioClip fleshSound;
	public Transform playerTarget;
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(playerTarget)
		{
			PlayerMove tempPlaMove = playerTarget.gameObject.GetComponent<PlayerMove>();
			if(tempPlaMove.doAction)
			{
				playerTarget.gameObject.BroadcastMessage("SetThrow", 0, SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject);
			}
		}
	}
	void OnCollisionEnter(Collision other)
	{
		if(other.collider)
		{
		if(other.collider.CompareTag("Flesh"))
		{
			audio.PlayOneShot(fleshSound);
			other.collider.gameObject.SendMessageUpwards("Damage",120, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			audio.PlayOneShot(impactSound);
		}		
			// Without the Rigidbody, physics no longer moves it, so it stays fixed relative to its
			// new parent.
			Destroy(GetComponent<Rigidbody>());
						
			if(other.rigidbody)
			{
				// It attaches to the hit object itself when that object has a rigidbody, and to
				// its hierarchy root otherwise. Local scale is reset after reparenting, so its
				// world size follows the new parent's scale.
				myTransform.parent = other.transform;
				myTransform.localScale = Vector3.one;
			}
			else
			{
				myTransform.parent = other.transform.root;	
				myTransform.localScale = Vector3.one;				
			}			
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.collider.CompareTag("Player"))
		{
			playerTarget = other.transform;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.collider.CompareTag("Player"))
		{
			playerTarget = null;
		}
	}
}
