using UnityEngine;

public class WeaponEffect : MonoBehaviour
{
	public Animator _anim;

	public CamShoot _camShoot;


	//Assign the weapons skins
	public Material defaultSkin;
	public Material fireSkin;
	public Material shockSkin;

	//Array of objects that change when the skins change
	public GameObject[] objectsToChange;

	//-------------STATES------------------
	//elemental state
	//When the player wants to apply a new elemental skin to the weapon., the states can change
	public ElementalType _elementOn;

	public bool holdingElement;
	public ElementalType _elementHolding;

	public ElementalPickup _elementalPickup;

	public Transform ballGrabbing;
	//------------------------------------

	//------------------CrossFading----------------------------
	//These two affect the CrossFade() method
	float currentFade=0.2f;
	float fadeAmount=0.2f;
	//-------------------------------------------


	//Animation assignment
	public AnimationClip ballGrabAnim;
	public AnimationClip ballUseAnim;


	//If it returns 0 then nothing is placed
	//1 = shock
	//2 = fire
	public int SetSendElement()
	{
		// Any type not listed here also returns 0.
		int elementSetThing=0;
		switch (_elementOn)
		{
		case ElementalType.None:
			elementSetThing=0;
			break;
			
		case ElementalType.Shock:
			elementSetThing=1;
			break;
			
		case ElementalType.Fire:
			elementSetThing=2;
			break;
		}
		return elementSetThing;
	}

	void Update ()
	{
		//Every frame we set the element type the weapon has...
		_camShoot.elementToSend=SetSendElement();

		//-----------INPUTS---------------

		//Q is use the ball
		if(holdingElement&&Input.GetKeyDown(KeyCode.Q))
		{
			//uses the cross fader for a smoothed animation transition
		 	if(_anim.IsInTransition(0))
			{	
				//changes the crossfade damping amount
				fadeAmount=0.3f;
			}
			else
			{
			// During a transition, Q only raises fadeAmount to 0.3 and starts nothing, so another
			// press is needed. Nothing here sets it back to 0.2.
			_anim.CrossFade(ballUseAnim.name,CrossFader());
			}
		}
	}

	//Function used for weapon skin changes depending on the element picked up
	//Connected by animation event
	public void ApplyElement()
	{

		// Only Fire and Shock change the skin and clear holdingElement. Another held type, or an
		// empty objectsToChange, still sets _elementOn but leaves holdingElement true.
		if(holdingElement)
		{

		//Sets the element based off of the one the weapon is holding
		_elementOn=_elementHolding;

		//Goes through all of the objects to make sure they all get affected...including the object with the animations effect
		foreach(GameObject obj in objectsToChange)
		{
			//Does certain actions depending on what the value of the element is
			switch(_elementOn)
			{
			case ElementalType.Fire:
				// sharedMaterial assigns the skin asset itself without making a per-renderer copy.
				obj.renderer.sharedMaterial=fireSkin;
				holdingElement=false;
				break;
				
			case ElementalType.Shock:
				obj.renderer.sharedMaterial=shockSkin;
				holdingElement=false;
				break;
			}
		}
		}
	}

	//Connected by animation event
	public void BallGrab(Transform t)
	{
		//Only activated if the player isnt holding an element
		if(!holdingElement)
		{
		//This is a tricky part
		//This is set based off of the trigger collider objects root...
		//It needs an element object root...
		//the reason its an event call is so when the animation plays ...it will be played at the correct time
		ballGrabbing=t;


		//uses the cross fader for a smoothed animation transition
		if(_anim.IsInTransition(0))
		{	
			//changes the crossfade damping amount
			fadeAmount=0.3f;
		}
		else
		{
		// During a transition the grab animation is skipped, but ballGrabbing is still stored.
		_anim.CrossFade(ballGrabAnim.name,CrossFader());
		}
		}

	}

	//Another animation event...this time to grab the ball
	public void GetBall()
	{
		//Makes it so it gets the elemental pickup script...based off of the root it finds inside the found ball
		if(ballGrabbing)
		{		
		// If the grabbed transform has no ElementalPickup, nothing below runs and the ball
		// remains.
		_elementalPickup=ballGrabbing.gameObject.GetComponent<ElementalPickup>();
		}

		//if the script is present, a few things can happen
		if(_elementalPickup)
		{

			//Tells the weapon has an element
			holdingElement=true;

			//Sets the holding element based off of the elemental pickup script
			_elementHolding=_elementalPickup._elementType;

			//Destroys the ball object....then sets it off to null and nulls out the pickup script for placement 
			Destroy(ballGrabbing.root.gameObject);
			ballGrabbing=null;
			_elementalPickup=null;
		}
	}

	
	//Crossfading function. Sets the crossfade to the proper amounts per crossfade request
	float CrossFader()
	{
		// Restarts from fadeAmount on each call and subtracts one frame. For example, 0.2 at 60
		// fps gives a fade of about 0.183 s.
		currentFade=fadeAmount;
		
		if(currentFade>0)
		{
			currentFade-=Time.deltaTime;
		}
		
		if(currentFade<=0)
		{
			currentFade=0;
		}
		
		return currentFade;
	}
}
