/*
 * Runs zombie waves as a three-state machine. WaveWait counts waveTimer down and bumps waveCount.
 * SettingUp spawns amountToSpawn zombies at random ZombieSpawn objects, one per spawnTimerRate,
 * parented under this transform. Idle waits for the child count to reach zero, grows amountToSpawn
 * and returns to WaveWait. The live enemy count is the child count, so zombies must stay children
 * until they are gone.
 */
using UnityEngine;

public class EnemyHandler : MonoBehaviour {
public GameObject[] enemySpawns;

	public GameObject[] zombiesToSpawn;

	public enum HandlerState
	{
	WaveWait,
	SettingUp,
	Idle
	}

	public HandlerState _handlerState;

	Transform myTransform;

	public int enemyCount;

	public int amountToAdd = 2;
	public int amountToSpawn = 1;
	public int enemiesOut;

	public int waveCount;

	public float spawnTimer;
	public float spawnTimerRate = 0.1f;
	public float waveTimer;
	public float waveStartTimer = 5f;

	public bool runSpawner = true;

	void Start () {
		myTransform = transform;

		waveTimer = waveStartTimer;

		enemySpawns = GameObject.FindGameObjectsWithTag ("ZombieSpawn");
		
	}

	void Update () {
		// enemyCount is written to the GUI before it is refreshed, so the GUI shows the previous
		// frame's count.
		InGameGUI.Instance ().waveCount = waveCount;
				InGameGUI.Instance ().enemiesLeft = enemyCount;
		enemyCount = myTransform.childCount;
		CalculateSpawnTimer ();

		switch (_handlerState) {
				case HandlerState.WaveWait:
			WaveWaitStuff();
						break;
				case HandlerState.SettingUp:	
			SetupStuff();
						break;
				case HandlerState.Idle:
			IdleStuff();
						break;
		}

	}

	void CalculateSpawnTimer()
	{
		if (spawnTimer < 0) {
						spawnTimer = 0;
				}
		if (spawnTimer > 0) {
						spawnTimer -= Time.deltaTime;
				}

		// Clamps overshoot to 0; WaveWaitStuff does the decrement and depends on hitting exactly
		// 0.
		if (waveTimer < 0) {
						waveTimer = 0;
				}

	}	

	void WaveWaitStuff()
	{
		if (runSpawner == true) {
				if (waveTimer > 0) {
						waveTimer -= Time.deltaTime;
				}

				if (waveTimer == 0) {
						waveCount++;
						_handlerState = HandlerState.SettingUp;
				}
		}


	}	

	void SetupStuff()
	{
		// With the defaults, waves spawn 1, 3, 5, ... zombies, since Idle adds amountToAdd after
		// each wave.
		if (enemiesOut < amountToSpawn) {	

						if (spawnTimer == 0) {
								// enemySpawns must be non-empty. Only the first entry of
								// zombiesToSpawn is ever spawned.
								GameObject spawnPoint = enemySpawns [Random.Range (0, enemySpawns.Length)];
								GameObject tempZomspawn = Instantiate (zombiesToSpawn [0], 
						                              spawnPoint.transform.position,
						                              spawnPoint.transform.rotation) as GameObject;
								tempZomspawn.transform.parent = myTransform;
								enemiesOut++;
								spawnTimer = spawnTimerRate;

						}

				} else {
						// Rearms the wave timer so the next WaveWait waits waveStartTimer again.
						waveTimer = waveStartTimer;				
						_handlerState = HandlerState.Idle;
				}
	}

	void IdleStuff()
	{
		if (enemyCount <= 0) {
			enemiesOut = 0;
			amountToSpawn += amountToAdd;
			_handlerState = HandlerState.WaveWait;

				}
	}
}
