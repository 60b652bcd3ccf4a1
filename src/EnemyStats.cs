/*
 * Holds an enemy's health and attack numbers and turns it into a ragdoll once health falls to zero
 * or below. Damage lowers health; Update then frees the body parts to physics, disables the mind,
 * agent and animator, and schedules destruction. FixedUpdate applies the chosen elemental effect
 * to the loose parts. SendDamage hits EnemyMind_Z's current target using the same angle and range
 * test as the mind's attack state.
 */
using UnityEngine;

public enum ElementalType {None = 0, Fire = 1, Shock = 2}

public class EnemyStats : MonoBehaviour 
{
	public int health = 100;
	public int Power = 50;

	public float shakeAmount = 2f;
	public float fieldOfViewRange = 30f;
	public float attackDistance = 2f;
	public float destroyTimer = 5f;

	public Animator _anim;
	public NavMeshAgent _nAgent;
	public EnemyMind_Z _enMindZ;

	public ElementalType _elementalDamage;
	private Transform myTransform;
	public Transform attackPoint;

	public Rigidbody[] bodyParts;

	// Use this for initialization
	void Start () 
	{
		myTransform = transform;

		foreach(Rigidbody body in bodyParts)
		{
			// Kept kinematic so the animator drives the limbs until death.
			body.isKinematic = true;
		}


	}

	/// <summary>
	/// Argument 1 selects Shock and 2 selects Fire; any other value leaves the element unchanged.
	/// </summary>
	public void SetElement(int i)
	{
		switch(i)
		{
		case 0:
			{ _elementalDamage = ElementalType.None; }
			break;
		case 1:
			{ _elementalDamage = ElementalType.Shock; }
			break;
		case 2:
			{ _elementalDamage = ElementalType.Fire; }
			break;
		}
	}
	
	void FixedUpdate () 
	{
		switch(_elementalDamage)
		{
		case ElementalType.None:
			{}
			break;
		case ElementalType.Shock:
			{
				ShockEffect();
			}
			break;
		case ElementalType.Fire:
			{
				FireEffect();
			}
			break;
		}
	}

	private void FireEffect()
	{
		if(health <= 0)
		{
			foreach(Rigidbody body in bodyParts)
			{

			}
		}
	}

	private void ShockEffect()
	{
		if(health <= 0)
		{
			foreach(Rigidbody body in bodyParts)
			{
				// Each axis gets a random impulse within plus or minus shakeAmount, 2 by default,
				// every physics step while dead.
				body.AddRelativeForce(new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount)), ForceMode.Impulse);
				body.AddRelativeTorque(new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount)), ForceMode.Impulse);
			}
		}
	}

	void Update()
	{
		if(health <= 0)
		{	
			foreach(Rigidbody body in bodyParts)
			{
				body.isKinematic = false;
			}
			// Stops the state machine, navigation and animation from fighting the ragdoll physics.
			_enMindZ.enabled = false;
			_nAgent.enabled = false;
			_anim.enabled = false;
			
			Destroy(gameObject, destroyTimer);
		}
	}

	// Event call from attack animation
	public void SendDamage()
	{
		if(_enMindZ.currentTarget)
		{
			Vector3 targetPos = _enMindZ.currentTarget.position - attackPoint.position;
			
			if((Vector3.Angle(targetPos, attackPoint.forward) <= fieldOfViewRange) && (Vector3.Distance(attackPoint.position, _enMindZ.currentTarget.position) <= attackDistance))
			{
				// DontRequireReceiver means a target without a Damage handler raises no error.
				_enMindZ.currentTarget.SendMessage("Damage", Power, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void Damage(int dmg)
	{
		// Not clamped, so health can go below zero; Update treats any value at or below zero as
		// dead.
		health -= dmg;
	}
}
