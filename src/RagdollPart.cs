/*
 * Stores an impulse and its position, received as SendForce and SendPos messages, then applies
 * them on the next FixedUpdate and clears the force. While the rigidbody is kinematic, the force
 * is held until it stops being kinematic. The position is never cleared and gets reused.
 */
using UnityEngine;

public class RagdollPart : MonoBehaviour {

	public Rigidbody rigid;
	public Vector3 forceRecieved = Vector3.zero;
	public Vector3 forcePosition = Vector3.zero;
	// Use this for initialization
	void Start () {
		rigid = rigidbody;
	}
	
	void FixedUpdate () {
		if(!rigid.isKinematic)
		{
			if(forceRecieved != Vector3.zero)
			{
				rigid.AddForceAtPosition(forceRecieved, forcePosition, ForceMode.Impulse);
				forceRecieved = Vector3.zero;
			}
		}
	}
	public void SendForce(Vector3 f)
	{
		forceRecieved = f;
	}
	public void SendPos(Vector3 p)
	{
		forcePosition = p;
	}
}
