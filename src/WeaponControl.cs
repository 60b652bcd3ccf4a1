/*
 * Drives one weapon each frame. It shows ammo in the GUI, counts down a shot cooldown, fires in
 * auto, burst or semi mode while the clip has rounds, and starts the reload animation on R.
 * ReloadFunc, PlayReloadSound and MeleeOut are public and not called in this class. ReloadFunc
 * moves rounds using ammoNeeded, which Update recomputes each frame. Every shot starts a recoil
 * shake on both CamShake objects and passes shootForce to CamShoot.
 */
using UnityEngine;

public class WeaponControl : MonoBehaviour
{
	public Animator _anim;
	public CamShoot _camShoot;
	public WeaponsAnimator _weaponsAnimator;

	public AudioClip shootSound;
	public CamShake CamShakeObj;
	public CamShake WepShakeObj;

	public AudioClip[] reloadSounds;

	/// <summary>
	/// This is recomputed in every Update from clip capacity minus current clip, and ReloadFunc
	/// reads it.
	/// </summary>
	public int ammoNeeded;

	public ReloadType _reloadType;

	//Shotty
	public bool shotty;

	private float fireTimer;
	/// <summary>
	/// This counts shots fired during the current burst-mode press and is reset only when the
	/// button is released.
	/// </summary>
	private int tempBurstCount=0;

	public ShootSwitchType _shootSwitchType;

	public float shootForce=60f;
	public float meleeForce=60f;
	
	//-------------------------------AMMO----------------------------

	public int currentAmmoClip=30;
	/// <summary>
	/// Start overwrites this with the inspector's starting clip, so clip capacity equals the
	/// starting clip count.
	/// </summary>
	private int maxAmmoClip=30;

	public int ammoHolding=90;
	public int maxAmmoHolding=90;

	//----------------------------SHOTTY---------------------------------
	public int pellets=8;

	//----------------------------GENERAL--------------------------------
	public float fireRate=0.08f;
	public int burstCount=3;
	public bool customRun;
	public AnimationClip runAnim;
	public AnimationClip shootAnim;
	public AnimationClip reloadAnim;
	public AnimationClip pumpAnim;
	public AnimationClip meleeAnim;
	public Transform muzzlePoint;
	public GameObject muzzleFlash;


	void Start ()
	{
		// customRun is copied both here and in OnEnable, so it is applied again each time this
		// component is enabled.
		_weaponsAnimator.customRun=customRun;
		maxAmmoClip=currentAmmoClip;
	}
	void OnEnable () 
	{
				_weaponsAnimator.customRun=customRun;			
	}

	void Update ()
	{

		InGameGUI.Instance().currentWeaponAmmo=currentAmmoClip;
		InGameGUI.Instance().currentAmmoHolding=ammoHolding;

		// Pellets are copied every frame, so CamShoot uses this weapon's count when the shotgun
		// call fires.
		_camShoot.pellets=pellets;

		if(fireTimer>0)
		{
					// The cooldown runs on smoothed frame time. With fireRate 0.08, auto fire
					// gives roughly twelve shots per second.
					fireTimer-=Time.smoothDeltaTime;
		}
		// The cooldown is clamped to exactly zero because every firing branch tests fireTimer==0.
		if(fireTimer<=0)
		{
					fireTimer=0;
		}

		// An empty clip skips all firing, so a press then does nothing; a release still ends a
		// burst.
		if(currentAmmoClip>0||Input.GetMouseButtonUp(0))
		{
			CalculateShooting();
		}

		ammoNeeded=maxAmmoClip-currentAmmoClip;
		// R is only checked when the clip is not full and the reserve has rounds.
		if(currentAmmoClip<maxAmmoClip&&ammoHolding>0)
		{
			CalculateReload();		
		}


		// Melee is only available when a melee clip is assigned.
		if(meleeAnim)
		{
			if(Input.GetKeyDown(KeyCode.F))
			{
				_anim.Play(meleeAnim.name);
			}
		}
	}

	void CalculateReload()
	{
		if(Input.GetKeyDown(KeyCode.R))
		{
			_anim.Play(reloadAnim.name);
		}
	}

	public void ReloadFunc()
	{
		// With capacity 30 and 10 in the clip, the clip needs 20. With a reserve of 90, the clip
		// becomes 30 and the reserve 70. With a reserve of 25, the clip becomes 30 and the reserve
		// 5. With a reserve of 15, the clip becomes 25 and the reserve 0.
		if(ammoHolding>=maxAmmoClip)
		{
			ammoHolding-=ammoNeeded;
			currentAmmoClip+=ammoNeeded;
		}
		else
		{
			if(ammoNeeded<=ammoHolding)
			{		
			ammoHolding-=ammoNeeded;
			currentAmmoClip+=ammoNeeded;
			}
			else
			{
			currentAmmoClip+=ammoHolding;
			ammoHolding=0;
			}

		}
	}

	public void PlayReloadSound(int id)
	{
		// The id indexes reloadSounds directly, so it must be within the array.
		audio.PlayOneShot(reloadSounds[id]);
	}

	private void CalculateShooting()
	{
		//----------------------Full Auto-----------------------

	if(_shootSwitchType==ShootSwitchType.Auto)
	{	
		// Holding the button fires again each time the cooldown reaches zero.
		if(Input.GetMouseButton(0)&&fireTimer==0)
		{

			_anim.Play(shootAnim.name);


			audio.PlayOneShot(shootSound);
			
			GameObject instMuzzleFlash = Instantiate(muzzleFlash,muzzlePoint.position,muzzlePoint.rotation) as GameObject;
			
			CamShakeObj.Shake=0.2f;
			WepShakeObj.Shake=0.2f;
			
			_camShoot.weaponForce=shootForce;
			_camShoot.ShootOut(300f);
			
			// When the last round is fired the clip drops to 0, and the Update gate stops any
			// further shots.
			currentAmmoClip--;
			
			fireTimer=fireRate;
		}
	}
		//-------------------------------Burst--------------------------
	if(_shootSwitchType==ShootSwitchType.Burst)
	{	
			// With burstCount 3 and the button held, three shots go out spaced by fireRate. After
			// that nothing fires until the button is released.
			if(Input.GetMouseButton(0)&&fireTimer==0&&tempBurstCount<burstCount)
			{
			
			_anim.Play(shootAnim.name);
			
			
			audio.PlayOneShot(shootSound);
			
			GameObject instMuzzleFlash = Instantiate(muzzleFlash,muzzlePoint.position,muzzlePoint.rotation) as GameObject;
			
			CamShakeObj.Shake=0.2f;
			WepShakeObj.Shake=0.2f;
			
			_camShoot.weaponForce=shootForce;
			_camShoot.ShootOut(300f);
			
			currentAmmoClip--;
			tempBurstCount++;

			fireTimer=fireRate;
			}
			if(Input.GetMouseButtonUp(0))
			{

				// Releasing the button re-arms the burst. Update still reaches this on an empty
				// clip, so the count resets even after the clip runs dry mid-burst.
				tempBurstCount=0;
			}
	}
		//-----------------------Semi--------------------------------
		if((_shootSwitchType==ShootSwitchType.Semi))
		{
			// Firing on the button-down event gives one shot per press, and the cooldown still
			// limits rapid presses.
			if(Input.GetMouseButtonDown(0)&&fireTimer==0)
			{
				
				_anim.Play(shootAnim.name);
				
				
				audio.PlayOneShot(shootSound);
				
				GameObject instMuzzleFlash = Instantiate(muzzleFlash,muzzlePoint.position,muzzlePoint.rotation) as GameObject;
				
				//Fire
				if(shotty==true)
				{
					CamShakeObj.Shake=0.2f;
					WepShakeObj.Shake=0.2f;
					
					_camShoot.weaponForce=shootForce;
					
					
					_camShoot.ShootOutM(300f);
				}
				else
				{

					CamShakeObj.Shake=0.2f;
					WepShakeObj.Shake=0.2f;

					_camShoot.weaponForce=shootForce;
					_camShoot.ShootOut(300f);				
				}
				
				
				currentAmmoClip--;
				
				fireTimer=fireRate;
			}
		}
	}

	public void MeleeOut()
	{
		CamShakeObj.Shake=0.2f;
		WepShakeObj.Shake=0.2f;
		
		_camShoot.weaponForce=meleeForce;
		// This uses the same shooting call as firing, but with meleeForce and 2.5 in place of 300.
		_camShoot.ShootOut(2.5f);
	}
}
