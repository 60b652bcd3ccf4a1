/*
 * Plays surface-dependent footstep clips when the character controller touches colliders while
 * grounded, choosing a walk or run set by speed band and the touched object's tag. A shared step
 * flag, cleared by each sound coroutine and restored after its wait, spaces the steps out. Jump
 * presses play a jump clip on the same AudioSource.
 */
using UnityEngine;
using System.Collections;

public class FootSteps : MonoBehaviour
{
	
	public PlayerMove _pMove;
	public CharacterController pr;
	
	public AudioClip[] concrete;
	public AudioClip[] wood;
	public AudioClip[] dirt;
	public AudioClip[] metal;
	
	public AudioClip[] jumpingSounds;
	
	/// <summary>
	/// Shared by all eight coroutines: while false, contact events start no new step, so only one
	/// step sound is pending at a time.
	/// </summary>
	private bool step =true;
	
	public float audioStepLenghtWalk=0.45f;
	public float audioStepRun=0.25f;
	
	public float walkSpeed=8f;
	public float runSpeed=12f;


	
	/// <summary>
	/// This callback fires for each collider the controller touches while moving, so it can fire
	/// many times per frame. The step flag is what keeps one contact from stacking sounds.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit col)
	{
		

		if(pr.isGrounded==true)
		{
			// The bands are exclusive. With walkSpeed 8 the walk band is above 6 and below 10, and
			// with runSpeed 12 the run band is above 10 and below 14. A speed of exactly 10, or
			// one outside both bands, plays nothing.
			if(pr.velocity.magnitude>walkSpeed-2&&pr.velocity.magnitude<walkSpeed+2)
			{
				if(step)
				{
					// Untagged surfaces count as concrete. Any tag other than the four checked
					// plays no sound and leaves step true.
					if(col.gameObject.tag=="Untagged"||col.gameObject.tag=="Concrete")
					{
						StartCoroutine(ConcreteSound());
					}
					else
					{
						if(col.gameObject.tag=="Wood")
						{
							StartCoroutine(WoodSound());
						}
						else
						{
							if(col.gameObject.tag=="Dirt")
							{
								StartCoroutine(DirtSound());
							}
							else
							{
								if(col.gameObject.tag=="Metal")
								{
									StartCoroutine(MetalSound());
								}
							}
						}
					}
				}
			}
			else
			{

					// This is reached only when the speed is outside the walk band, so the walk
					// band wins wherever the two bands overlap.
					if(pr.velocity.magnitude>runSpeed-2&&pr.velocity.magnitude<runSpeed+2&&step)
					{
						if(col.gameObject.tag=="Untagged"||col.gameObject.tag=="Concrete")
						{
							StartCoroutine(ConcreteSoundRun());
						}
						else
						{
							if(col.gameObject.tag=="Wood")
							{
								StartCoroutine(WoodSoundRun());
							}
							else
							{
								if(col.gameObject.tag=="Dirt")
								{
									StartCoroutine(DirtSoundRun());
								}
								else
								{
									if(col.gameObject.tag=="Metal")
									{
										StartCoroutine(MetalSoundRun());
									}
								}
							}
						}
					}

			}
		}
	}
	
	IEnumerator ConcreteSound()
	{
		step=false;
		// Random.Range with ints excludes the upper bound, so any index can be picked. Each clip
		// array needs at least one entry before its surface is touched.
		audio.clip=concrete[Random.Range(0,concrete.Length)];
		// Walking steps play at 0.1 volume and running steps at 0.3.
		audio.volume=0.1f;
		audio.Play();
		// Step sounds are spaced by this wait: 0.45 seconds when walking and 0.25 seconds when
		// running, regardless of how long the clip is.
		yield return new WaitForSeconds(audioStepLenghtWalk);
		step=true;
	}
	IEnumerator ConcreteSoundRun()
	{
		step=false;
		audio.clip=concrete[Random.Range(0,concrete.Length)];
		audio.volume=0.3f;
		audio.Play();
		yield return new WaitForSeconds(audioStepRun);
		step=true;
	}
	
	
	IEnumerator WoodSound()
	{
		step=false;
		audio.clip=wood[Random.Range(0,wood.Length)];
		audio.volume=0.1f;
		audio.Play();
		yield return new WaitForSeconds(audioStepLenghtWalk);
		step=true;
	}
	
	IEnumerator WoodSoundRun()
	{
		step=false;
		audio.clip=wood[Random.Range(0,wood.Length)];
		audio.volume=0.3f;
		audio.Play();
		yield return new WaitForSeconds(audioStepRun);
		step=true;
	}
	
	IEnumerator DirtSound()
	{
		step=false;
		audio.clip=dirt[Random.Range(0,dirt.Length)];
		audio.volume=0.1f;
		audio.Play();
		yield return new WaitForSeconds(audioStepLenghtWalk);
		step=true;
	}
	
	
	IEnumerator DirtSoundRun()
	{
		step=false;
		audio.clip=dirt[Random.Range(0,dirt.Length)];
		audio.volume=0.3f;
		audio.Play();
		yield return new WaitForSeconds(audioStepRun);
		step=true;
	}
	
	IEnumerator MetalSound()
	{
		step=false;
		audio.clip=metal[Random.Range(0,metal.Length)];
		audio.volume=0.1f;
		audio.Play();
		yield return new WaitForSeconds(audioStepLenghtWalk);
		step=true;
	}
	
	IEnumerator MetalSoundRun()
	{
		step=false;
		audio.clip=metal[Random.Range(0,metal.Length)];
		audio.volume=0.3f;
		audio.Play();
		yield return new WaitForSeconds(audioStepRun);
		step=true;
	}
	
	
	
	void Update ()
	{
		// Gated like PlayerMove, which does not jump while crouching or with control or jumping off.
		if(Input.GetButtonDown("Jump")&&!_pMove.crouching&&_pMove.canControl&&_pMove.canJump)
		{
			// This shares the AudioSource with the steps, so it replaces any step clip that is
			// playing. It leaves the step flag untouched.
			audio.clip=jumpingSounds[Random.Range(0,jumpingSounds.Length)];
			audio.volume=0.3f;
			audio.Play();
		}
	}
}
