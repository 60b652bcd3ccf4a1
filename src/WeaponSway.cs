using UnityEngine;

/// <summary>
/// Offsets the gun from its starting local position by this frame's mouse movement, eased with
/// SmoothDamp, so it drifts back once the mouse stops.
/// </summary>
public class WeaponSway : MonoBehaviour {
	
	//The amound the gun can sway from its original position
	public float hipmoveAmount=0.5f;
	private float defaultMoveAmount;
	//the amount of time it takes for the gun to sway back to its original position
	public float smoothTime=0.11f;
	
	public float aimMoveAmount=0.1f;
	
	private float defaulMoveSpeed;
	
	private GameObject gun;
	
	//the offset of the gun on the x and y (z isnt needed,no deapth to it)
	private float moveOnX;
	private float moveOnY;
	
	//important for smoothing..this stores the current velocity used by SmoothDamp
	private Vector3 velocity=Vector3.zero;
	
	//declares the deault position of the gun
	private Vector3 defaultPos;
	
	//the new position of the gun
	private Vector3 newGunPos;
	
	
	void Start () 
	{
		//this references the game object the script is on....the gun object
		gun=this.gameObject;
		// Captured once. Runtime edits to hipmoveAmount get overwritten with this saved value
		// whenever not aiming.
		defaultMoveAmount=hipmoveAmount;
		defaultPos=transform.localPosition;
	}
	
	//calculates the sway of the gun in a lateupdate on a frame by frame rate
	
	void LateUpdate () 
	{
		if(Input.GetMouseButton(1))
		{
			hipmoveAmount=aimMoveAmount;
		}
		else
		{
			hipmoveAmount=defaultMoveAmount;
		}
		
		
		//the x position of the gun determined by multiplying the default value by the amount of movement using the mouse relative to the delta time
		moveOnX=(Input.GetAxis("Mouse X")) *hipmoveAmount*Time.deltaTime;
		
		//the y position of the gun determined by multiplying the default value by the amount of movement using the mouse relative to the delta time
		moveOnY=(Input.GetAxis("Mouse Y")) *hipmoveAmount*Time.deltaTime;		
		
		//the new position of the gun...setting the x, y, and z position separetly
		newGunPos=new Vector3(defaultPos.x + moveOnX,
			defaultPos.y + moveOnY,
			defaultPos.z);
		
		// velocity must persist between frames for SmoothDamp to ease correctly.
		gun.transform.localPosition=Vector3.SmoothDamp(gun.transform.localPosition,newGunPos,ref velocity,smoothTime);
		
	}
}
