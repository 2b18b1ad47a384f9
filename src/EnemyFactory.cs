using UnityEngine;
using System.Collections.Generic;


public class EnemyFactory : MonoBehaviour {

	public PlayerController Player;
	public AlienBehaviour AlienPrefab;
	public Camera mainCam;
	
	private List<AlienBehaviour> _activeEnemies;
	private List<AlienBehaviour> _tempEnemies;
	
	private int _enemiesDestroyed;
	private int _maxEnemies;
	
	public int StartingEnemyCount;
	public float MinAlienRespawn;
	public float MaxAlienRespawn;
	public float MinAlienSpeed;
	public float MaxAlienSpeed;
	
	private float _minRespawn;
	private float _maxRespawn;
	private float _alienSpeedMin;
	private float _alienSpeedMax;
	private float _respawnTime;
	private float _timePassed;
	
	/**Spawn Zone for new spawns.**/
	private float _spawnZoneWidth;
	private float _spawnZoneHeight;
	private float _spawnMinX;
	
	private void Start () {
		_activeEnemies = new List<AlienBehaviour>();
		_tempEnemies = new List<AlienBehaviour>();
		ResetFactoryDefaults();
		SetSpawnZone();
	}
	
	private void SetSpawnZone()
	{
		/**Changed this so that the spawn zone will always be 1 1/2 times the size of the
		camera, no matter the platform.**/
		_spawnZoneWidth = mainCam.ScreenToWorldPoint(new Vector3(Screen.width * 1.5f, 0, 0)).x;
		// Half a unit above the top edge so new aliens appear off screen.
		_spawnZoneHeight = mainCam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y + 0.5f;
		_spawnMinX = mainCam.ScreenToWorldPoint(new Vector3(10.0f, 0.0f, 0.0f)).x;
	}
	
	/// <summary>
	/// Restores the inspector values; called when returning to the main menu so difficulty
	/// restarts.
	/// </summary>
	public void ResetFactoryDefaults()
	{
		_maxEnemies = StartingEnemyCount;
		_minRespawn = MinAlienRespawn;
		_maxRespawn = MaxAlienRespawn;
		_alienSpeedMin = MinAlienSpeed;
		_alienSpeedMax = MaxAlienSpeed;
		_enemiesDestroyed = 0;
	}
	
	/// <summary>
	/// New aliens only spawn in InGame, but existing aliens keep updating in GameOver as well.
	/// </summary>
	public void UpdateFactory(MainGameControllerBehaviour.GameState currentState)
	{
		if (currentState == MainGameControllerBehaviour.GameState.InGame)
		{
			// Spawns at most one alien per frame, and only after the randomised respawn delay has
			// elapsed.
			if (_activeEnemies.Count < _maxEnemies && _timePassed > _respawnTime)
			{
				SpawnNewEnemy();
			}
			_timePassed += Time.deltaTime;
		}
		
		_tempEnemies.Clear();
		_tempEnemies.AddRange(_activeEnemies);
		
		foreach(AlienBehaviour enemy in _tempEnemies)
		{
			enemy.UpdateEnemy(currentState);
			if (enemy.ShouldBeDestroyed)
			{
				// The activeSelf check keeps a second colliding alien from destroying the ship and
				// pushing GameOver twice.
				if (enemy.ShouldDestroyPlayer && Player.gameObject.activeSelf)
				{
					Player.DestroyShip();
				}
				DestroyEnemy(enemy);
			}
		}
		
		// Every five removed aliens raise difficulty once; any alien removal counts, not just ones
		// the player shot.
		if (_enemiesDestroyed >= 5)
		{
			IncreaseDifficulty();
		}
	}
	
	/// <summary>
	/// Each step shortens both respawn bounds by 0.035 s and speeds aliens by 0.035, e.g. after 10
	/// steps a 1.0 s minimum becomes 0.65 s. Nothing here floors the respawn bounds.
	/// </summary>
	private void IncreaseDifficulty()
	{
		float respawnAmount = 0.035f;
		float speedAmount = 0.035f;
		_minRespawn -= respawnAmount;
		_maxRespawn -= respawnAmount;
		_alienSpeedMin += speedAmount;
		_alienSpeedMax += speedAmount;
		_maxEnemies ++;
		_enemiesDestroyed = 0;
	}
	
	private void SpawnNewEnemy()
	{
		/**By normalizing the screen width and shifting it to an offset of the minumum x that can be reached,
		we can determine a random spawn point at the top of the screen at startup for any platform**/
		int spawnPos = Random.Range((int)_spawnMinX, (int)(_spawnMinX + _spawnZoneWidth));
		AlienBehaviour alien = Instantiate(AlienPrefab, new Vector3(spawnPos, _spawnZoneHeight, 0),transform.rotation) as AlienBehaviour;
		alien.SetRandomSpeed(_alienSpeedMin, _alienSpeedMax);
		_activeEnemies.Add(alien);
		// Resetting the timer and picking a new delay here makes each spawn wait for its own
		// random interval.
		_timePassed = 0.0f;
		_respawnTime = Random.Range(_minRespawn, _maxRespawn);
	}
	
		public void DestroyEnemy(AlienBehaviour enemy)
	{
		_enemiesDestroyed ++;
		_activeEnemies.Remove(enemy);
		enemy.DestroyShip();
	}
}
