using UnityEngine;

/// <summary>
/// CharacterController movement, a four-state stance machine that resizes the controller, an action
/// flag, and pushing of rigidbodies.
/// </summary>
public class PlayerMove : MonoBehaviour
{
	
	private Vector3 moveDirection = Vector3.zero;
	
	public bool canControl=true;
	public bool canRun=true;
	public bool canJump=true;
	public bool canPushRigids=true;	
	public bool canPerformAction=true;
	public bool canCrouch=true;
	
	public enum stanceState
	{
		Standing,
		GoingToCrouch,
		Crouch,
		GoingToStanding,
	}

	public stanceState stance;

	//how high the character is when standing
	public float stndHt=2;
	//how high the character is when crouching
	public float crouchHt=1;          
	//time to move to crouching or standing position    
	public float stanceSpd=5;
	//extra bounce for the character to hop off of the ground     
	public float bounce=4;   

	//True while the controller is crouching
	public bool crouching;

	//True while the action key is held
	public bool doAction;

	//Just in case you want the crouch key to be held instead of toggled
	public bool crouchHold;

	public float pushPower=5f;
	
	public float crouchSpeed=2f;
	public float walkSpeed=4f;
	public float runSpeed=8f;
	public float jumpSpeed=12f;
	
	public float gravity=40f;
	
	//speed will be either crouch, walk, or run speed (N/A if you cant run or walk)
	private float speed;
	
	private Transform myTransform;
	private CharacterController controller;
	
	void Start ()
	{
		// Clears input held from before this object started, so nothing reads a leftover axis on
		// the first frame.
		Input.ResetInputAxes();
		speed=walkSpeed;
		myTransform=transform;
		controller=GetComponent<CharacterController>();
	}
	
	void Update ()
	{
		// Set every frame so the cursor is locked again whenever it gets released.
		Screen.lockCursor=true;
		Screen.showCursor=false;
		// With canControl off, nothing here runs, including gravity, so the controller stays where
		// it is.
		if(canControl==true)
		{
		Movement();
		PlayerActions();
		StanceActions();
		}
	}

	//Manages the stance states. Controls when to crouch/stand
	void StanceActions()
	{
		//If the character can crouch....
		if(canCrouch==true)
		{
			//If the player wants to hold the crouch button...
			if(crouchHold==true)
			{
				//If the player is holding the crouch key...
				if(Input.GetKey(KeyCode.C))
				{
					crouching=true;
				}
				//... otherwise, return to stand up
				else
				{
					crouching=false;
				}

			}


			//Standing
			if(stance==stanceState.Standing)
			{
				Standing();
			}

			//Going from standing to crouching
			else if(stance==stanceState.GoingToCrouch)
			{
				GoingCrouch();
			}

			//Crouching
			else if(stance==stanceState.Crouch)
			{
				Crouching();
			}

			//Going from crouching to standing	
			else if(stance==stanceState.GoingToStanding)
			{
				GoingStand();
			}
		}
	}

	//Standing
	private void Standing()
	{
		//If the player hasnt set the crouch to hold...
		if(crouchHold==false)
		{
			//If the player Hits the crouch key and he isnt crouching...
			if(Input.GetKeyDown(KeyCode.C))
			{
				//Then it will... 
				crouching=true;
				//And also will...
				stance=stanceState.GoingToCrouch;
			}
		}
		//If the player is using a hold to crouch set up...
		else
		{
			//If the player is holding the key...
			if(Input.GetKeyDown(KeyCode.C))
			{
				//Start going to crouch
				stance=stanceState.GoingToCrouch;
			}
		}
	}

	//Going to Crouch
	private void GoingCrouch()
	{
		//if the controller is taller then the crouching height...
		if(controller.height>crouchHt)
		{

			//Then it will lerp the controllers height to the new height, using the stance speed to smooth it 
			 controller.height=Mathf.MoveTowards(controller.height,crouchHt,stanceSpd*Time.deltaTime);

			//if the controller is smaller or the same as the crouching height...
			if(controller.height<=crouchHt)
			{
				//the stance will switch to crouching
				stance=stanceState.Crouch;
			}
		}
	}

	//Crouching
	private void Crouching()
	{
		//if the crouch key is a toggle
		if(crouchHold==false)
		{
			//If the player hits the crouch key...
			if(Input.GetKeyDown(KeyCode.C))
			{
				//stop crouching and move to the stand state
				crouching=false;
				// From here GoingStand grows the height with MoveTowards, which never overshoots.
				// At stanceSpd 5, going from 1 to 2 takes 0.2 s, and bounce 4 lifts the body about
				// 0.8 meanwhile.
				stance=stanceState.GoingToStanding;
			}	
		}
		else
		{  
			//If the player isnt holding the crouch key...
			if(crouching==false)
			{
				//Then go to stand up
				stance=stanceState.GoingToStanding;
			}

		}
	}
	//Going to stand 
	private void GoingStand()
	{
		//If the controllers height is smaller then the standing height...
		if(controller.height<stndHt)
		{
			//... the controller will ease into the new height to make it look smooth...
			controller.height=Mathf.MoveTowards(controller.height,stndHt,stanceSpd*Time.deltaTime);
			//..the controller will also bounce upwards a little to clear itself off of the ground...
			transform.position+=new Vector3(0,(bounce*(Time.deltaTime)),0);

			//..then if the controllers height gets to bigger or the same as the standing height...
			if(controller.height>=stndHt)
			{
				//... it will stop in the standing position
				stance=stanceState.Standing;
			}
		}
	}

	//Allows you to perform an action (E or the "Action" button)
	//Useful for opening doors
	private void PlayerActions()
	{
		if(canPerformAction==true)
		{
			if(Input.GetKey(KeyCode.E)||Input.GetButton("Action"))
			{
				doAction=true;
			}
			else
			{
				doAction=false;
			}
		}
	}

	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		
		// This fires only during Move, so objects get pushed only while the player moves. The push
		// replaces the body's velocity rather than adding to it.
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// no rigidbody
		if (body == null || body.isKinematic)
			return;
		
		// We dont want to push objects below us
		if (hit.moveDirection.y < -0.3f) 
			return;
		
		// Calculate push direction from move direction,
		// we only push objects to the sides never up and down
		Vector3 pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
		
		// Apply the push
		body.velocity = pushDir * pushPower;
	}
	
	private void Movement()
	{

		//Checks if the controller is grounded. Depending on the result with executes ground or air movements
		if(controller.isGrounded==true)
		{
			//Setup some basic controls for the player...
			moveDirection=new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			// speed still holds last frame's value, because the sprint block below updates it
			// after this move is built.
			moveDirection*=speed;
			moveDirection=myTransform.TransformDirection(moveDirection);
			
			//jumping mechanic ....
			if(canJump==true)
			{
			// GetButton, not GetButtonDown, so holding Jump jumps again on each landing.
			if(Input.GetButton("Jump")&&crouching==false)
			{
				moveDirection.y=jumpSpeed;
			}
			}
		}
		else
		{
			//When the player is midair add a bit more control for the players direction...
			//holding down the move key will overide the controller a bit so the player can actually navigate a jump/fall
			moveDirection=new Vector3(Input.GetAxis("Horizontal")*speed, moveDirection.y, Input.GetAxis("Vertical")*speed);
			// In the air the vertical speed carries over so gravity keeps accumulating, but
			// horizontal input replaces any momentum.
			moveDirection=myTransform.TransformDirection(moveDirection);
		}
		
		//Sprint Mechanic....
		if(canRun==true)
		{
			// Sprinting also applies in the air. Sprinting from full Crouch forces a stand-up.
			if(Input.GetKey(KeyCode.LeftShift)||Input.GetButton("Run"))
			{
				//move speed to be run speed (matches the mechanic to whatever run speed is specified as)
				speed=runSpeed;
				//If the player presses the run speed it will stand the player up....
				if(stance==stanceState.Crouch)
				{
					//..also turn off the hold down crouch key
					crouching=false;
					//...then return to a standing position
					stance=stanceState.GoingToStanding;
				}
			}
			else
				if(crouching==false)
			{
				//move at regualr walk speed (matches the mechanic to whatever walk speed is specified as)
				speed=walkSpeed;
			}
			else
				//if the player holds down crouch then move at crouch speed (matches the mechanic to whatever crouch speed is specified as)
				speed=crouchSpeed;
		}
		
		//push the player down to the ground (helps with calculatingthe charactercontroller)
		moveDirection.y-=gravity*Time.deltaTime;
		// Gravity is also subtracted while grounded, which keeps pressing the controller down so
		// isGrounded holds; the grounded branch rebuilds y each frame. At 40 and 60 fps that is
		// about 0.67 per frame. Move takes a displacement, hence the deltaTime.
		controller.Move(moveDirection*Time.deltaTime);
	}
}
