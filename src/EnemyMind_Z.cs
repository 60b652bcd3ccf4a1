/*
 * Drives one enemy through a per-frame state machine: it walks to the nearest "Window"-tagged
 * object, attacks it until its windowHealth reaches zero, vaults through with root motion, then
 * chases and attacks the nearest player who is not down. Update reads the animator's layer 0 state
 * and dispatches on _aiState. Each handler sets animator bools and moves _aiState to the next
 * state. currentTarget is shared with EnemyStats, which reads it when dealing damage. The vault
 * only finishes once SetPassed has been called.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMind_Z : MonoBehaviour 
{
	public EnemyStats _enStats;
	public NavMeshAgent _navAgent;
	public Animator _anim;
	public AnimatorStateInfo currentAnimState;

	public Transform currentTarget;

	/// <summary>
	/// Can already hold entries set in the inspector; Start adds tagged windows without duplicating
	/// these.
	/// </summary>
	public List<GameObject> windows = new List<GameObject> ();
	public List<GameObject> players = new List<GameObject> ();

	/// <summary>
	/// Set only through SetPassed; PassEntrance waits for it before ending the vault.
	/// </summary>
	public bool passedEntrance = false;
	public enum AIState { GoingForEntrance = 0, BreakingEntrance = 1, PassTheEntrance = 2, LookForPlayer = 3, GotoPlayer = 4, AttackPlayer = 5 }

	public float rotateSpeedReg = 50;
	public AIState _aiState;

	private Transform myTransform;

	/// <summary>
	/// Hashed once so PassEntrance can compare it against the layer 0 state's nameHash each frame.
	/// </summary>
	private int animVault = Animator.StringToHash("Base.Vault");


	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
		GameObject[] temp = GameObject.FindGameObjectsWithTag ("Window");
		_aiState = AIState.GoingForEntrance;

		foreach(GameObject win in temp)
		{
			if(!windows.Contains(win))
			{
				windows.Add(win);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Read before the switch so PassEntrance sees this frame's state and normalized time.
		currentAnimState = _anim.GetCurrentAnimatorStateInfo(0);

		switch(_aiState)
		{
		case AIState.GoingForEntrance:
			{
				GoForEntrance ();
			}
                break;

			case AIState.BreakingEntrance:
			{
				BreakEntrance();
			}
		break;

			case AIState.PassTheEntrance:
			{
				PassEntrance ();
			}
                break;

			case AIState.LookForPlayer:
			{
				FindPlayer();
			}
                break;

			case AIState.GotoPlayer:
			{
				AprehendPlayer();
			}
                break;

			case AIState.AttackPlayer:
			{
				HitPlayer ();
			}
                break;
		}

	}

	private void GoForEntrance()
	{
        _navAgent.enabled = true;
		// On the first call this only picks a target; the destination is set on a later frame,
		// once the agent reports no path.
		if(!currentTarget)			// if not target (window)
		{ 
			currentTarget = ClosestWindow ();		// set as target closest window
		}
		else // if target exists
		{
			if(_navAgent.hasPath) // if robot has a path
			{
				if(_navAgent.remainingDistance <= _navAgent.stoppingDistance) // and if close to window
				{
                    _anim.SetBool("walk", false);
					_aiState = AIState.BreakingEntrance; // break the entrance
				}
				else _anim.SetBool("walk", true);
			}
			else // if robot does not have a path
			{
				// Runs every frame in which hasPath is false, including while a path is still
				// being computed.
				_navAgent.SetDestination(currentTarget.position); // set destination to same as target position
			}
		}
	}

	private void BreakEntrance()
	{
        if (currentTarget)
        {
            Window myWindow = currentTarget.GetComponent<Window>();
            // The slerp factor is rotateSpeedReg times frame time, so at 50 and 60 fps it is about
            // 0.83 and the turn is nearly instant; Slerp clamps factors above 1.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(currentTarget.position - myTransform.position), rotateSpeedReg * Time.deltaTime);

            // Keeps only the yaw so the body stays upright even when the window sits higher or
            // lower.
            myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);

            if (myWindow.windowHealth > 0)
            {
                _anim.SetBool("break", true);
            }
            else
            {
                _anim.SetBool("break", false);
                _aiState = AIState.PassTheEntrance;
            }
        }
	}

	private void PassEntrance()
	{
		if(currentTarget)
		{
			if(currentTarget.gameObject.tag == "Window")
			{
				if(!passedEntrance)
				{
					_anim.SetBool("vault", true);
				}

                if(currentAnimState.nameHash == animVault)
				{
					// The agent is disabled and root motion enabled so the animation alone moves
					// the body over the window.
					_navAgent.enabled = false;
					_anim.applyRootMotion = true;
							
					// Pulls the left hand to a point 0.3 above the window, with full position
					// weight and 0.08 rotation weight, between normalized times 0.0123 and 0.3 of
					// the clip.
					_anim.MatchTarget(new Vector3(currentTarget.position.x,currentTarget.position.y + .3f,currentTarget.position.z), 
                          currentTarget.rotation,AvatarTarget.LeftHand,
                          new MatchTargetWeightMask(Vector3.one,0.08f),.0123f,.3f);

					// The state changes only near the end of the clip and after SetPassed; until
					// then the vault bool stays set.
					if(currentAnimState.normalizedTime > .95f)
					{
						if(passedEntrance)
						{
							_anim.SetBool("vault", false);
							_aiState = AIState.LookForPlayer;
						}
					}
				}
			}
		}
	}

	private void FindPlayer()
	{
        _navAgent.enabled = true;
        _anim.applyRootMotion = false;

		GameObject[] temp = GameObject.FindGameObjectsWithTag ("Player");

		// Rebuilt every call so that players who went down since the last search drop out.
		players.Clear ();

		foreach(GameObject player in temp)
		{
			StatusHandler playerStatus = player.GetComponent<StatusHandler>();

			if(!players.Contains(player) && !playerStatus.isDown)
			{
				players.Add(player);
			}
		}

		if(players.Count > 0)
		{
			_navAgent.Resume();
			_anim.SetBool("scratch", false);
			// Each branch below ends with currentTarget set to the closest standing player,
			// replacing the window from the entrance phase.
			if(currentTarget)
			{
				if(currentTarget.gameObject.tag != "Player")
				{
					currentTarget = null;
					currentTarget = ClosestPlayer();
				}
			}

			if(currentTarget)
			{
				currentTarget = ClosestPlayer();
			}

			if(!currentTarget)
			{
				currentTarget = ClosestPlayer();
			}

			if(currentTarget)
			{
				// Entries come from a "Player" tag search, so a found target always moves the
				// state to GotoPlayer.
				if(currentTarget.gameObject.tag == "Player")
				{
					_aiState = AIState.GotoPlayer;
				}
			}
		}
		else
		{
			// With no standing players the enemy halts and plays its idle scratch until one
			// appears.
			_navAgent.Stop();
			_navAgent.ResetPath();
			_anim.SetBool("walk", false);
			_anim.SetBool("scratch", true);
		}
	}

	private void AprehendPlayer()
	{
		// Also governs the hand-off: for example, a remaining distance of 1.2 switches to
		// AttackPlayer, while 1.5 or more keeps walking.
		_navAgent.stoppingDistance = 1.5f;

		if(currentTarget)
		{
			if(currentTarget.gameObject.tag == "Player")
			{
				StatusHandler playerStatus = currentTarget.gameObject.GetComponent<StatusHandler>();
				
				if(!playerStatus.isDown)
				{
					_navAgent.SetDestination (currentTarget.position);
					
					if(_navAgent.hasPath)
					{
						if(_navAgent.remainingDistance >= _navAgent.stoppingDistance)
						{
							_anim.SetBool("walk", true);
						}
						else
						{
                            _anim.SetBool("walk", false);
							_aiState = AIState.AttackPlayer;
						}
					}
				}
				else
				{
					_aiState = AIState.LookForPlayer;
				}
			}
			else
			{
				_aiState = AIState.LookForPlayer;
			}
		}
		else
		{
			_aiState = AIState.LookForPlayer;
		}
			
	}

	private void HitPlayer()
	{
		if(currentTarget)
		{
			if(currentTarget.gameObject.tag == "Player")
			{
				StatusHandler playerStatus = currentTarget.gameObject.GetComponent<StatusHandler>();

				// The direction is taken from the attack point, not the body, matching the test in
				// EnemyStats.SendDamage.
				Vector3 target = currentTarget.position - _enStats.attackPoint.position;

				// Without a path nothing changes this frame and the state stays AttackPlayer.
				if(_navAgent.hasPath)
				{
					// The target must be within fieldOfViewRange degrees of the attack point's
					// forward and within attackDistance; for example, 2.5 units away with the
					// default 2 sends the enemy back to GotoPlayer.
					if(Vector3.Angle(target, _enStats.attackPoint.forward) <= _enStats.fieldOfViewRange && Vector3.Distance(_enStats.attackPoint.position, currentTarget.position) <= _enStats.attackDistance)
					{
						if(!playerStatus.isDown)
						{
                            _anim.SetBool("attack", true);
						}
						else
						{
                            _anim.SetBool("attack", false);
							_aiState = AIState.LookForPlayer;
						}
					}
					else
					{
                        _anim.SetBool("attack", false);
						_aiState = AIState.GotoPlayer;
					}
				}
			}
			else
			{
				_aiState = AIState.LookForPlayer;
			}
		}
		else
		{
			_aiState = AIState.LookForPlayer;
		}

	}

	/// <summary>
	/// Needs at least one window. The sort reorders the shared list in place by distance, so
	/// windows[0] becomes the nearest; distances 5 and 2 put the second entry first.
	/// </summary>
	private Transform ClosestWindow()
	{
		if(windows.Count > 1)
		{
			windows.Sort(delegate(GameObject x, GameObject y)
			             {return Vector3.Distance(x.transform.position, myTransform.position).CompareTo(Vector3.Distance(y.transform.position, myTransform.position));});

			return windows[0].transform;
		}
		else
		{
			return windows[0].transform;
		}
	}

	/// <summary>
	/// Same in-place sort as ClosestWindow; FindPlayer calls it only when the list is not empty.
	/// </summary>
	private Transform ClosestPlayer()
	{
		if(players.Count > 1)
		{
			players.Sort(delegate(GameObject x, GameObject y)
			{return Vector3.Distance(x.transform.position, myTransform.position).CompareTo(Vector3.Distance(y.transform.position, myTransform.position));});
			
			return players[0].transform;
		}
		else
		{
			return players[0].transform;
		}
	}

	public void SetPassed()
	{
		passedEntrance = true;
	}
}
