/*
 * A barricaded window. Start places one plank per planksSpawn slot, each worth 100 health. Damage
 * lowers tempHealth, the top plank's health, and when that reaches 0 CalculateHealthPlanks
 * destroys the last plank in planksOut. While a Player in the trigger holds doAction, a timed
 * repair grows a new plank at repairSpawn and slerps it into the next empty slot. Flesh entering
 * the trigger is sent SetPassed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Window : MonoBehaviour {
	public Transform[] planksSpawn;
	public GameObject plank;	
	public List<GameObject> planksOut = new List<GameObject>();
	public int windowHealth;
	public int windowMaxHealth;
	public int planksMissing;
	public int tempHealth = 100;
	int tempHealthAdd = 100;
	public bool windowBlocked = true;
	public Transform playerTarget;
	public Transform repairSpawn;
	public bool canRepair = true;
	public float repairRate = 1.0f;
	float repairRateReset;
	public int tempRepairHealth;
	public float repairPlankSetSpeed = 20.0f;
	GameObject tempPlankOut;
	
	Transform myTransform;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		foreach(Transform t in planksSpawn)
		{			
			GameObject tempPlank = Instantiate(plank, t.position, t.rotation) as GameObject;
			tempPlank.transform.parent = myTransform;
				if(!planksOut.Contains(tempPlank))
				{
				windowHealth += tempHealthAdd;
				planksOut.Add(tempPlank);
				}
		}
		// For example, 4 slots give a maximum health of 400.
		windowMaxHealth = planksSpawn.Length * tempHealthAdd;	
		repairRateReset = repairRate;
			
	}
	
	// Update is called once per frame
	void Update () {
		CalculateHealthPlanks();
		if(playerTarget!=null)
		{			
			CalculatePlayerActions();
		}
	}
	
	void CalculatePlayerActions()
	{
		PlayerMove tempPlaMove = playerTarget.gameObject.GetComponent<PlayerMove>();
		// Clamped so the repairRate == 0 test below can pass.
		if(repairRate < 0)
		{
			repairRate = 0;
		}
		if(windowHealth < windowMaxHealth && tempPlaMove.doAction && planksMissing > 0)
		{	
			
			if(canRepair)
			{
				// A repair cycle first adds 50 per repairRate interval until tempRepairHealth
				// reaches 100, which takes two intervals. The next frame turns canRepair off, and
				// the plank is then spawned, moved and added. Adding it resets tempRepairHealth to
				// 0, which sends the next frame to the else branch to rearm canRepair.
				if(tempRepairHealth == 100)
				{
					canRepair = false;
				}
				if(repairRate > 0)
				{
				repairRate -= Time.deltaTime;
				}
				if(repairRate == 0 && tempRepairHealth < 100)
				{
					tempRepairHealth += 50;
					repairRate = repairRateReset;
				}
			}			
			else if(tempRepairHealth == 100)
			{
				if(!tempPlankOut)
				{
				tempPlankOut = Instantiate(plank, repairSpawn.position, repairSpawn.rotation) as GameObject;
				}
				else if(tempPlankOut.transform.position != planksSpawn[planksSpawn.Length - planksMissing].position || 
					tempPlankOut.transform.rotation != planksSpawn[planksSpawn.Length - planksMissing].rotation)
				{
					tempPlankOut.transform.position = Vector3.Slerp(tempPlankOut.transform.position, 
						planksSpawn[planksSpawn.Length - planksMissing].position, repairPlankSetSpeed * Time.deltaTime);
					tempPlankOut.transform.rotation = Quaternion.Slerp(tempPlankOut.transform.rotation,
						planksSpawn[planksSpawn.Length - planksMissing].rotation, repairPlankSetSpeed * Time.deltaTime);
				}
				else if(!planksOut.Contains(tempPlankOut))
				{
					// The new top plank starts at full health.
					tempHealth = tempHealthAdd;					
					windowHealth += tempHealthAdd;				
					tempPlankOut.transform.parent = myTransform;
					tempRepairHealth = 0;
					planksOut.Add(tempPlankOut);			
				}
			}
			else
			{				
				tempPlankOut = null;
				canRepair = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.collider)
		{
		if(other.collider.CompareTag("Flesh"))
		{
			other.gameObject.SendMessageUpwards("SetPassed", SendMessageOptions.DontRequireReceiver);
		}
		if(other.collider.CompareTag("Player"))
		{
			playerTarget = other.transform;
		}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.collider)
		{
		if(other.collider.CompareTag("Player"))
		{
			playerTarget = null;
		}
		}
	}
	void CalculateHealthPlanks()
	{
		
		// Recomputed every frame before CalculatePlayerActions reads it.
		planksMissing = planksSpawn.Length - planksOut.Count;
		
		if(planksOut.Count > 0)
		{
			windowBlocked = true;
			if(tempHealth <= 0)
			{
				windowHealth -= tempHealthAdd;				
				Destroy(planksOut[planksOut.Count - 1]);				
				planksOut.RemoveAt(planksOut.Count - 1);
				if(windowHealth > 0)
				{
					// Leftover damage carries into the next plank. For example, tempHealth -20
					// becomes 80.
					tempHealth += tempHealthAdd;					
				}
			}			
		}
		else if(windowHealth <= 0)
		{
			// The window is only open once no planks remain and windowHealth is at or below 0.
			windowBlocked = false;
		}
	}
	
	public void Damage(int dmg)
	{
		tempHealth -= dmg;
	}
}
