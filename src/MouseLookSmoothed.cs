/*
 * Rotates this transform, relative to its starting rotation, from accumulated look input. Each
 * frame it averages the most recent accumulated angles to smooth the motion. The axes setting
 * picks one of three routines in LateUpdate. Update clamps the window size first, so values
 * written from outside are bounded before the averaging reads them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseLookSmoothed : MonoBehaviour
{
	
	public enum RotationAxes
	{
		MouseXAndY,
		MouseX,
		MouseY
	}
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;


	/// <summary>
	/// These are running totals of input times sensitivity. Pitch is clamped before it is stored;
	/// the stored yaw grows without limit.
	/// </summary>
	public float rotationX=0f;
	public float rotationY=0f;
	
	public float minimumX = -360f;
	public float maximumX = 360f;
	
	public float minimumY = -60f;
	public float maximumY = 60f;
	
	float rotAverageY = 0f;
	float rotAverageX = 0f;

	/// <summary>
	/// These hold the recent totals, oldest first. The average is taken over them rather than over
	/// the raw input.
	/// </summary>
	List<float>  rotArrayX = new List<float>();
	List<float>  rotArrayY = new List<float>();
	
	/// <summary>
	/// After each add, the oldest entry is dropped once the count reaches frameCounter, so the
	/// window holds frameCounter minus one samples. With 5 it averages 4 samples, and with 2 it
	/// averages 1, which means no smoothing.
	/// </summary>
	[Range(3, 10)]
	public int frameCounter=5;

	
	Quaternion originalRotation;
	
	void Start ()
	{
		rotationX=0f;
		rotationY=0f;
		
		// Freezing rotation keeps physics from turning the body against the rotation set here.
		if (rigidbody)
			rigidbody.freezeRotation = true;
		// Each frame's rotation is built on this captured starting rotation, so the result does
		// not depend on whatever local rotation the transform had in the previous frame.
		originalRotation = transform.localRotation;
	}
	void Update ()
	{
		// Update runs before LateUpdate in the same frame, so values outside 2..30 written from
		// elsewhere never reach the averaging.
		frameCounter=Mathf.Clamp(frameCounter,2,30);
	}
	
	void LateUpdate ()
	{
		switch (axes)
		{
		case RotationAxes.MouseXAndY:
			DoXY();
			break;	
		case RotationAxes.MouseX:
			DoX();
			break;
		case RotationAxes.MouseY:
			DoY();
			break;
		}
	}
	void DoXY()
	{
		
		rotAverageY=0f;
		rotAverageX=0f;
		
		// Only mouse axes are read here; the single-axis routines also add the right stick.
		rotationY += Input.GetAxisRaw("Mouse Y") * sensitivityY;
		rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
		rotationX += Input.GetAxisRaw("Mouse X") * sensitivityX;

		rotArrayY.Add (rotationY);
		rotArrayX.Add (rotationX);

		if (rotArrayY.Count >= frameCounter) {
			rotArrayY.RemoveAt(0);
		}
		if (rotArrayX.Count >= frameCounter) {
			rotArrayX.RemoveAt(0);
		}

		for(int i=0;i<rotArrayY.Count;i++)
				{
					rotAverageY+=rotArrayY[i];
				}

		for(int i=0;i<rotArrayX.Count;i++)
		{
			rotAverageX+=rotArrayX[i];
		}

		// A sample was added just above, so neither count is zero when dividing.
		rotAverageY/=rotArrayY.Count;
		rotAverageX/=rotArrayX.Count;

		rotAverageY = ClampAngle (rotAverageY, minimumY, maximumY);
		rotAverageX = ClampAngle (rotAverageX, minimumX, maximumX);
		
		// Turning about Vector3.left makes positive Mouse Y pitch the view upward.
		Quaternion yQuaternion = Quaternion.AngleAxis (rotAverageY, Vector3.left);
		Quaternion xQuaternion = Quaternion.AngleAxis (rotAverageX, Vector3.up);
		
		// Multiplying yaw before pitch applies the pitch in the already yawed frame, so the
		// horizon stays level.
		transform.localRotation = originalRotation * xQuaternion * yQuaternion;
	}
	void DoX()
	{
		
		
		rotAverageX=0f;
		// Mouse and stick are checked separately, so both can add to the yaw in the same frame.
		if(Input.GetAxisRaw("Mouse X")>0||Input.GetAxisRaw("Mouse X")<0)
		{
			rotationX += Input.GetAxisRaw("Mouse X") * sensitivityX;
		}
		if(Input.GetAxisRaw("Xbox360ControllerRightX")>0||Input.GetAxisRaw("Xbox360ControllerRightX")<0)
		{
			rotationX +=  Input.GetAxisRaw("Xbox360ControllerRightX") * sensitivityX;
		}
		
		rotArrayX.Add (rotationX);
		
		if (rotArrayX.Count >= frameCounter) {
			rotArrayX.RemoveAt(0);
		}
		for(int i=0;i<rotArrayX.Count;i++)
		{
			rotAverageX+=rotArrayX[i];
		}
		rotAverageX/=rotArrayX.Count;
		
		rotAverageX = ClampAngle (rotAverageX, minimumX, maximumX);
		Quaternion xQuaternion = Quaternion.AngleAxis (rotAverageX, Vector3.up);
		transform.localRotation = originalRotation * xQuaternion;
	}
	
	void DoY()
	{
		
		
		rotAverageY=0f;
		if(Input.GetAxisRaw("Mouse Y")>0||Input.GetAxisRaw("Mouse Y")<0)
		{
			rotationY += Input.GetAxisRaw("Mouse Y") * sensitivityY;
		}
		if(Input.GetAxisRaw("Xbox360ControllerRightY")>0||Input.GetAxisRaw("Xbox360ControllerRightY")<0)
		{
			// The stick's Y value is negated before it is added, the opposite of how Mouse Y is
			// used.
			rotationY += -Input.GetAxisRaw("Xbox360ControllerRightY") * sensitivityY;
		}
		rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
		rotArrayY.Add (rotationY);
		
		if (rotArrayY.Count >= frameCounter) {
			rotArrayY.RemoveAt(0);
		}

		for(int i=0;i<rotArrayY.Count;i++)
				{
					rotAverageY+=rotArrayY[i];
				}

		rotAverageY/=rotArrayY.Count;
		
		rotAverageY = ClampAngle (rotAverageY, minimumY, maximumY);
		Quaternion yQuaternion = Quaternion.AngleAxis (rotAverageY, Vector3.left);
		
		transform.localRotation = originalRotation * yQuaternion;
	}
	
	/// <summary>
	/// After the wrap, the result is clamped to the caller's limits. With pitch limits of -60..60,
	/// an average of 75 returns 60.
	/// </summary>
	public static float ClampAngle(float angle,float min,float max)
	{
		// C# % keeps the sign, so 400 becomes 40 and -400 becomes -40 before the min..max clamp.
		// The stored yaw total itself is not wrapped.
		angle = angle % 360;
		if ((angle >= -360F) && (angle <= 360F)) {
			if (angle < -360F) {
				angle += 360F;
			}
			if (angle > 360F) {
				angle -= 360F;
			}			
		}
		return Mathf.Clamp (angle, min, max);
	}
}
