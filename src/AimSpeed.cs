/*
 * Sets the sensitivity and smoothing of two look scripts from one shared value each frame. Bumper
 * buttons step the sensitivity, Crouch and Switch step the smoothing frame count, and holding the
 * right mouse button halves the sensitivity on both scripts.
 */
using UnityEngine;

public class AimSpeed : MonoBehaviour
{
	public MouseLookSmoothed ml;
	public MouseLookSmoothed ml2;

	private float defaultML_X;
	private float defaultML_Y;

	private float defaultML2_X;
	private float defaultML2_Y;

	public float MainSensativity=3.5f;

	public int frameValue=3;

	private bool aim;
	void Start ()
	{
		defaultML_X=MainSensativity;
		defaultML_Y=MainSensativity;

		defaultML2_X=MainSensativity;
		defaultML2_Y=MainSensativity;
	
	}
	
	void Update ()
	{
		// Values are copied out before this frame's input changes them, so a press reaches the GUI
		// and both look scripts one frame later.
		InGameGUI.Instance().sensativityVal=MainSensativity;
		InGameGUI.Instance().smoothingValue=frameValue;
		ml.frameCounter=frameValue;
		ml2.frameCounter=frameValue;

		// frameValue has no clamp here. The look scripts clamp their own frameCounter to 2..30.
		if(Input.GetButtonDown("Crouch"))
		{
			frameValue-=1;
		}
		if(Input.GetButtonDown("Switch"))
		{
			frameValue+=1;
		}


		if(Input.GetButtonDown("L Bumper"))
		{
			MainSensativity-=0.1f;
		}

		if(Input.GetButtonDown("R Bumper"))
		{
			MainSensativity+=0.1f;
		}

		// Each bumper press moves sensitivity by 0.1, and the clamp keeps it within 0..5 however
		// many presses arrive.
		MainSensativity=Mathf.Clamp(MainSensativity,0,5);

		defaultML_X=MainSensativity;
		defaultML_Y=MainSensativity;

		defaultML2_X=MainSensativity;
		defaultML2_Y=MainSensativity;

		if(Input.GetMouseButton(1))
		{
			aim=true;
		}
		else
		{
			aim=false;
		}

		// While aiming, both axes of both scripts get half the value, so 3.5 becomes 1.75.
		// Releasing the button restores the full value in the same frame.
		if(aim==true)
		{
			ml.sensitivityX=defaultML_X*0.5f;
			ml.sensitivityY=defaultML_Y*0.5f;

			ml2.sensitivityX=defaultML2_X*0.5f;
			ml2.sensitivityY=defaultML2_Y*0.5f;
		}
		else
		{
			ml.sensitivityX=defaultML_X;
			ml.sensitivityY=defaultML_Y;

			ml2.sensitivityX=defaultML2_X;
			ml2.sensitivityY=defaultML2_Y;
		}
	
	}
}
