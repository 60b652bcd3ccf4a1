/*
 * Turns first-person attack, aim and throw input into Animator clips and launches thrown
 * projectiles. Update branches on two flags. After a throw, only the run flag is updated.
 * Otherwise the left button crossfades to a random attack clip. While not cancelled, holding the
 * right button holds the aim clip and releasing it plays the shoot clip. SetThrow and SendShoot
 * are public entry points. They launch the projectile or restore the held mesh, or pass melee
 * force to a CamShoot. Start and OnEnable copy customRun into the WeaponsAnimator, which then
 * skips its own running clip.
 */
using UnityEngine;

public class WeaponTest : MonoBehaviour
{

    public Animator _anim;

    public Rigidbody throwable;

    public GameObject meshToHide;

    public Transform spawnPosition;



    public WeaponsAnimator _wepaponsAnimator;

    public bool customRun = false;

    public CamShoot _camShoot;

    public AnimationClip[] attacks_Clips;

    public AnimationClip shoot_Clip;

    public AnimationClip idle_Clip;

    public AnimationClip aim_Clip;

    public AnimationClip run_Clip;


    /// <summary>
    /// While true, attack and aim input is ignored and only the run flag is updated; SetThrow(0)
    /// clears it.
    /// </summary>
    public bool haveThrown;

    /// <summary>
    /// Set by a left click while the right button is held. While set, the aim and shoot clips are
    /// skipped, and a right-button press clears it.
    /// </summary>
    public bool CancelThrow;

    public float projectileSpeed = 100f;

    public float projectileForwardSpin = 500f;

    public float meleeForce = 60f;

    float currentFade = 0.2f;

    float fadeAmount = 0.2f;

    void Start()
    {
        _wepaponsAnimator.customRun = customRun;
        _anim.applyRootMotion = false;
    }

    void OnEnable()
    {
        _wepaponsAnimator.customRun = customRun;
    }

    // Update is called once per frame
    void Update()
    {
        // Q restores the held mesh and clears haveThrown at any time.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            SetThrow(0);
        }

        if (!haveThrown)
        {
            if (!CancelThrow)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (_anim.IsInTransition(0))
                    {
                        fadeAmount = 0.2f;
                    }

                    else
                    {
                        // The clip is picked from attacks_Clips, which must not be empty; the int
                        // overload of Random.Range excludes its upper bound, so every index is
                        // reachable.
                        _anim.CrossFade(attacks_Clips[Random.Range(0, attacks_Clips.Length)].name, CrossFader());
                    }
                }

            if (Input.GetMouseButton(1))
            {
                // A fade of 0 switches to the aim clip at once, and it is requested again every
                // frame the button stays down.
                _anim.CrossFade(aim_Clip.name,0);

                if (Input.GetMouseButtonDown(0))
                {
                    CancelThrow = true;
                }
            }

            if (Input.GetMouseButtonUp(1))
            {
                _anim.Play(shoot_Clip.name);
            }


                if (customRun)
                {
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        _anim.SetBool("run", true);
                    }

                    else
                    {
                        _anim.SetBool("run", false);
                    }


                }
            }

            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (_anim.IsInTransition(0))
                    {
                        fadeAmount = 0.2f;
                    }

                    else
                    {
                        _anim.CrossFade(attacks_Clips[Random.Range(0, attacks_Clips.Length)].name, CrossFader());
                    }
                }

                if (Input.GetMouseButtonDown(1))
                {
                    CancelThrow = false;
                }

                if (customRun)
                {
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        _anim.SetBool("run", true);
                    }

                    else
                    {
                        _anim.SetBool("run", false);
                    }


                }
            }
        }

        else
        {
            if (customRun)
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    _anim.SetBool("run", true);
                }

                else
                {
                    _anim.SetBool("run", false);
                }


            }
        }
    }

    /// <summary>
    /// Returns fadeAmount minus one frame's deltaTime, floored at 0. With 0.2 and a 0.016 s frame
    /// it returns 0.184. currentFade is reset from fadeAmount on every call, so nothing builds up
    /// across frames.
    /// </summary>
    public float CrossFader()
    {
        currentFade = fadeAmount;

        if (currentFade > 0)
        {
            currentFade -= Time.deltaTime;
        }

        if (currentFade <= 0)
        {
            currentFade = 0;
        }

        return currentFade;
    }

    public void SetThrow(int num)
    {
        if (num == 0)
        {
            meshToHide.SetActive(true);
            haveThrown = false;
        }

        else
        {
            SpawnThrowable();
            meshToHide.SetActive(false);
            haveThrown = true;
        }
    }

    public void SendShoot()
    {
        _camShoot.weaponForce = meleeForce;
        _camShoot.ShootOut(2.5f);
    }

    void SpawnThrowable()
    {
        var bulletPrefab = Instantiate(throwable, spawnPosition.position, spawnPosition.rotation) as Rigidbody;

        bulletPrefab.velocity = spawnPosition.forward * projectileSpeed;
        bulletPrefab.angularVelocity = spawnPosition.right * projectileForwardSpin;
    }
}
