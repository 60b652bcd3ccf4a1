/*
 * Jitters this transform's local position within a circle of radius ShakeAmount while Shake is
 * positive and drains Shake by bringDownTimer per second, then recentres it.
 */
using UnityEngine;

public class CamShake : MonoBehaviour
{
	public float Shake;
	private Transform myTransform;
	public float ShakeAmount=0.03f;


	public float bringDownTimer=1f;
	
	void Start ()
	{
		myTransform=transform;
	}
	
	void Update ()
	{
		

		if(Shake<0)
		{
			Shake=0;
		}
		if(Shake>0)
		{
			myTransform.localPosition=Random.insideUnitCircle*ShakeAmount;
			// With Shake at 0.2 and bringDownTimer at 1, the shake lasts about 0.2 seconds.
			Shake-=Time.deltaTime*bringDownTimer;
		}
		else
		{
			myTransform.localPosition=Vector3.zero;
		}
	}
}
