/*
 * Eases a held weapon between its rest pose and an aiming pose and turns a scope view on once the
 * weapon reaches the aim point. Start records the rest pose. Update first eases the pose, then
 * decides scopeOn from how close the weapon now is. LateUpdate switches the scope camera and lens
 * objects from that same frame's decision, after all Update calls have run.
 */
using UnityEngine;

public class WeaponMovement: MonoBehaviour
{
    /// <summary>
    /// When true, the right mouse button is not read and aiming must be set from outside.
    /// </summary>
    public bool aimSetUp;
    public bool aiming = false;
    /// <summary>
    /// Euler angles in degrees, applied as a local rotation like aimingPos is a local position.
    /// </summary>
    public Vector3 aimingRot;
    private Vector3 currentPos;
    public Vector3 aimingPos;
    private Transform myTransform;
    public float ADS_Speed = 12f;

    public bool hasScope = false;
    public bool scopeOn = false;

    public GameObject GunCam;
    public GameObject LensesToHide;


    private float PosX;
    private float PosY;
    private float PosZ;
    private float RotX;
    private float RotY;
    private float RotZ;


    private Quaternion currentRot;


    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        // The rest pose comes from the local transform at start, so the weapon must already sit at
        // rest when Start runs.
        currentPos = myTransform.localPosition;
        currentRot = myTransform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        AimingFunction();

        if (hasScope)
        {
            // Scope turns on once the weapon is within 0.01 of the aim pose.
            if (Vector3.Distance(transform.localPosition, aimingPos) <= 0.01f)
            {
                scopeOn = true;
            }

            else
            {
                scopeOn = false;
            }
        }
    }

    void LateUpdate()
    {
        if (hasScope)
        {
            if (scopeOn)
            {
                // GunCam and LensesToHide must both be assigned whenever hasScope is true.
                GunCam.SetActive(true);
                LensesToHide.SetActive(false);
            }

            else
            {
                GunCam.SetActive(false);
                LensesToHide.SetActive(true);
            }
        }
    }

    void AimingFunction()
    {
        if (!aimSetUp)
        {
            if (Input.GetMouseButton(1))
            {
                aiming = true;
            }
            else
            {
                aiming = false;
            }
        }
        

        if (aiming)
        {
            PosX = aimingPos.x;
            PosY = aimingPos.y;
            PosZ = aimingPos.z;

            RotX = aimingRot.x;
            RotY = aimingRot.y;
            RotZ = aimingRot.z;
        }

        else
        {
            PosX = currentPos.x;
            PosY = currentPos.y;
            PosZ = currentPos.z;

            RotX = currentRot.eulerAngles.x;
            RotY = currentRot.eulerAngles.y;
            RotZ = currentRot.eulerAngles.z;
        }


		// Each frame covers ADS_Speed times deltaTime of the remaining gap, e.g. 12 x 0.016 =
		// 0.192. When a frame is longer than 1/ADS_Speed seconds, the factor clamps to 1 and the
		// pose snaps into place.
		myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(RotX,RotY,RotZ), ADS_Speed * Time.deltaTime);        
		myTransform.localPosition = Vector3.Slerp(myTransform.localPosition, new Vector3(PosX, PosY, PosZ), ADS_Speed * Time.deltaTime);
    }
}
