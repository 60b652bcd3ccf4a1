/*
 * Shows one held weapon at a time and plays the holder animations for idle, walk and run, plus
 * their aiming versions, from movement and aim input, with the enable clip on every switch. A
 * three-state cycle swaps the weapon for a throwable while the middle mouse button is held. It
 * plays the throw animation on release and brings the weapon back once the throw reports done.
 * Update runs the movement animations, then the scroll switch, then the lethal input and state
 * machine, so the state machine sees this frame's button state.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponsAnimator : MonoBehaviour
{

    public Animator _anim;
    public AnimationClip enable_Anim;
    public AnimationClip idle_Anim;
    public AnimationClip idle_ADS_Anim;
    public AnimationClip walk_Anim;
    public AnimationClip walk_ADS_Anim;
    public AnimationClip running_Anim;

    public bool customRun = false;

    public int currentWeapon = 0;
    public List<GameObject> weaponsHolding = new List<GameObject>();

    private bool running = false;
    private bool ads = false;

    public int currentLethalCount = 20;
    public bool lethalOn = false;
    public LethalThrow _lethalThrow;
    public GameObject currentLethalHolding;
    public LethalState currentLethalState;

    public enum LethalState
    {
        WaitingInput,
        ThrowLethal,
        ReseLethalCycle
    }

    float currentFade = 0.2f;

    float fadeAmount = 0.2f;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject weapons in weaponsHolding)
        {
            weapons.SetActive(false);
        }


        // Requires at least one entry in weaponsHolding.
        weaponsHolding[0].SetActive(true);
    }

    /// <summary>
    /// fadeAmount less one frame's deltaTime, floored at 0; after a transition sets 0.3, a 0.02 s
    /// frame yields 0.28.
    /// </summary>
    float CrossFader()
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

    // Update is called once per frame
    void Update()
    {
        WeaponParentAnims();

        if (Input.GetAxis("Mouse ScrollWheel") < -0.02f)
        {
            // Scrolling down advances with wraparound, e.g. with three weapons index 2 goes to 0;
            // scrolling up does nothing.
            if (currentWeapon >= weaponsHolding.Count - 1)
            {
                currentWeapon = 0;
                WeaponChange();
            }

            else
            {
                currentWeapon += 1;
                WeaponChange();
            }
        }

        // lethalOn is refreshed only while the count is above zero; at zero it keeps its last
        // value.
        if (currentLethalCount > 0)
        {
            if (Input.GetMouseButton(2))
            {
                lethalOn = true;
            }

            else
            {
                lethalOn = false;
            }
        }

        LethalHandler();
    }

    void LethalHandler()
    {
        // WaitingInput moves to ThrowLethal when the middle button is down. ThrowLethal moves to
        // ReseLethalCycle once the throw reports done. ReseLethalCycle returns to WaitingInput in
        // the same call.
        switch (currentLethalState)
        {
            case LethalState.WaitingInput:
                WaitingInput();
                break;

            case LethalState.ThrowLethal:
                ThrowLethal();
                break;

            case LethalState.ReseLethalCycle:
                ReseLethalCycle();
                break;
        }
    }

    void WaitingInput()
    {
        if (lethalOn)
        {
            _anim.Play(enable_Anim.name);

            foreach (GameObject weapons in weaponsHolding)
            {
                weapons.SetActive(false);
            }

            currentLethalHolding.SetActive(true);
            // Cached for ThrowLethal; if the held object has no LethalThrow, the cycle waits in
            // ThrowLethal.
            _lethalThrow = currentLethalHolding.GetComponent<LethalThrow>();
            currentLethalState = LethalState.ThrowLethal;
        }
    }

    void ThrowLethal()
    {
        if (!lethalOn)
        {
            if (_lethalThrow != null)
            {
                // Play is requested every frame after release until throwDone turns true.
                _lethalThrow._anim.Play(_lethalThrow.throwAnim.name);

                if (_lethalThrow.throwDone)
                {
                    currentLethalState = LethalState.ReseLethalCycle;
                }
            }
        }
    }

    void ReseLethalCycle()
    {
        if (_lethalThrow != null)
        {
            // Clearing throwDone lets the next throw wait for its own completion instead of
            // finishing at once.
            _lethalThrow.throwDone = false;
            currentLethalHolding.SetActive(false);
        }
        

        _anim.Play(enable_Anim.name);

        foreach (GameObject weapons in weaponsHolding)
        {
            weapons.SetActive(false);
        }


        weaponsHolding[currentWeapon].SetActive(true);
        currentLethalState = LethalState.WaitingInput;
    }

    void WeaponParentAnims()
    {
        // Movement counts beyond 0.2 on either axis.
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");
        if (h > 0.2f || h < -0.2f || v > 0.2f || v < -0.2f)
        {
            // running and ads here still hold last frame's values, since both are updated further
            // down this method.
            if (!running)
            {
                if (!ads)
                {
                    if (_anim.IsInTransition(0))
                    {
                        fadeAmount = 0.3f;
                    }

                    else
                    {
                        _anim.CrossFade(walk_Anim.name, CrossFader());
                    }
                }


                else
                {
                    _anim.CrossFade(walk_ADS_Anim.name, 0);
                }
            }

            else
            {
                if (_anim.IsInTransition(0))
                {
                    fadeAmount = 0.3f;
                }

                else
                {
                    // With customRun set, no running clip is crossfaded here.
                    if (!customRun)
                    {
                        _anim.CrossFade(running_Anim.name, CrossFader());
                    }
                }
            }
        }

        else
        {
            if (!ads)
            {
                // Idle clips use a fade of 0 and are requested every frame the input stays inside
                // the dead zone.
                _anim.CrossFade(idle_Anim.name, 0);
            }

            else
            {
                _anim.CrossFade(idle_ADS_Anim.name, 0);
            }
        }



        if (Input.GetMouseButton(1) || Input.GetAxis("L Trigger") > 0)
        {
            ads = true;
        }

        else
        {
            ads = false;
        }

        // running changes only while moving forward past 0.2, so it keeps its value while
        // strafing, backing up or standing still.
        if (v > 0.2f)
        {
            if ((Input.GetKey(KeyCode.LeftShift))||(Input.GetButton("Run")))
            {
                running = true;
            }

            else
            {
                running = false;
            }
        }
    }

    /// <summary>
    /// Requires currentWeapon to be a valid index into weaponsHolding.
    /// </summary>
    public void WeaponChange()
    {
        _anim.Play(enable_Anim.name);



        foreach (GameObject weapons in weaponsHolding)
        {
            weapons.SetActive(false);
        }


        weaponsHolding[currentWeapon].SetActive(true);
    }
}
