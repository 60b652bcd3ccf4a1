/*
 * Spawns a copy of objectToThrow at spawnPoint with no rotation and launches it along spawnPoint's
 * forward axis at throwForce. ThrowIsDone only raises throwDone.
 */
using UnityEngine;

public class LethalThrow : MonoBehaviour
{
	public Animator _anim;

	public Transform spawnPoint;

	public Rigidbody objectToThrow;

	public AnimationClip throwAnim;

	public bool throwDone=false;

	public float throwForce=50f;

	public void ThrowLetal()
	{
		Rigidbody instBall=Instantiate(objectToThrow,spawnPoint.position,Quaternion.identity) as Rigidbody;
		instBall.velocity=spawnPoint.forward*throwForce;
	}

	public void ThrowIsDone()
	{
		throwDone=true;
	}
}
