using UnityEngine;

public class StatusHandler : MonoBehaviour
{
	
	//True once the player is down
	public bool isDown;
	
	//Players Health
	public int health=100;

	public bool isAlive=true;

	
	
	void Update ()
	{
		//if health is zero or less...then the player will die..well...isDown will return true,thats all thats needed for death
		if(health<=0)
		{
			// Nothing in this class clears isDown, so raising health afterwards does not undo it.
			// Damage is private and subtracts as given, so a negative dmg adds health.
			isDown=true;	
		}
	}
	
	//Can affect the players hp
	void Damage (int dmg)
	{
		//if a call is made to this the player will lose health
		health-=dmg;
	}
}
