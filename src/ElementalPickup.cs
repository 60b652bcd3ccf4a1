/*
 * While a Player-tagged collider is inside this trigger, each frame checks that player's
 * PlayerMove.doAction. While it is set, BallGrab is broadcast to the player with this transform,
 * every frame. Leaving the trigger clears playerTarget.
 */
using UnityEngine;

public class ElementalPickup : MonoBehaviour {
		public Transform playerTarget;
		Transform myTransform;
		public ElementalType _elementType = ElementalType.Fire;
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(playerTarget)
		{
			PlayerMove tempPlayMove = playerTarget.gameObject.GetComponent<PlayerMove>();
			if(tempPlayMove.doAction)
			{
				playerTarget.gameObject.BroadcastMessage ("BallGrab", myTransform, SendMessageOptions.DontRequireReceiver);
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
