/*
 * Spawns background planets at random x positions above the screen and moves them each frame,
 * keeping at most five alive. Each spawn waits a random 10 to 15 seconds, counted only while not
 * paused. Its sprite comes from a shuffle bag filled from the Planets resource folder, so each
 * sprite is drawn once per pass through the bag. Planets that flag themselves are removed from the
 * list and destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetFactory : MonoBehaviour {

	private int          _maxPlanets                = 5;
	
	/// <summary>
	/// Both the rate and the timer start at zero, so the first planet spawns on the first unpaused
	/// update.
	/// </summary>
	private float        _spawnRate;
	private float        _respawnTimer;
	
	private float        _spawnZoneWidth;
	private float        _spawnZoneHeight;
	private float        _spawnMinX;
	
	public MainGameControllerBehaviour MainController;
	public PlanetBehaviour             PlanetPrefab;
	
	private List<PlanetBehaviour>   _activePlanets;
	private List<PlanetBehaviour>   _tempPlanets;
	
	private List<Sprite>			_planetTextures;
	private List<Sprite>            _planetShuffleBag;  
	
	private void Start () 
	{
		_activePlanets = new List<PlanetBehaviour>();
		_tempPlanets = new List<PlanetBehaviour>();
		_planetTextures = new List<Sprite>();
		_planetShuffleBag = new List<Sprite>();
		
		_planetTextures.AddRange(Resources.LoadAll<Sprite>("Planets"));
		
		_planetShuffleBag.AddRange(_planetTextures);
	
		SetSpawnZone();
	}
	
	public void SetSpawnZone()
	{
		/**Changed this to always be based on a fixed ratio.**/
		_spawnZoneWidth = MainController.mainCam.ScreenToWorldPoint (new Vector3(
			Screen.width * 1.65f, 0, 0)).x;
		// Planets appear 5.5 world units above the top edge of the view.
		_spawnZoneHeight = MainController.mainCam.ScreenToWorldPoint (new Vector3 
			(0, Screen.height,0)).y + 5.5f;
		_spawnMinX = MainController.mainCam.ScreenToWorldPoint(new Vector3(10.0f, 0.0f, 0.0f)).x;
	}

	public void UpdatePlanets(MainGameControllerBehaviour.GameState currentState)
	{
		if (currentState != MainGameControllerBehaviour.GameState.Paused)
		{
			GeneratePlanet();
		}
		
		_tempPlanets.Clear();
		_tempPlanets.AddRange(_activePlanets);
		
		foreach(PlanetBehaviour planet in _tempPlanets)
		{
			planet.UpdatePlanet(currentState);
			
			if (planet.ShouldBeDestroyed)
			{
				DestroyPlanet(planet);
			}
		}
		
	}
	
	private void GeneratePlanet()
	{
		_respawnTimer += Time.deltaTime;
		
		// The timer keeps counting while five planets are alive, so a new one can spawn on the
		// first frame after one is removed.
		if (_activePlanets.Count < _maxPlanets && _respawnTimer >= _spawnRate)
		{
			// The integer overload makes x a whole number and excludes the upper bound.
			int spawnPos = Random.Range((int)_spawnMinX, (int)(_spawnMinX + _spawnZoneWidth));
			
			PlanetBehaviour planet = 
				(PlanetBehaviour)Instantiate(PlanetPrefab, new Vector3(spawnPos,_spawnZoneHeight, 0),transform.rotation);
			
			SpriteRenderer spr = (SpriteRenderer)planet.GetComponent("SpriteRenderer");
			
			spr.sprite = GetSpriteFromShuffleBag();
			
			_activePlanets.Add (planet);
			_spawnRate = Random.Range(10.0f, 15.0f);
			_respawnTimer = 0;
		}
	}
	
	private Sprite GetSpriteFromShuffleBag()
	{		
		// Sprites are drawn without replacement and the bag is refilled only once it is empty. The
		// Planets folder must hold at least one sprite for this index to be valid.
		int sprIndex = Random.Range(0, _planetShuffleBag.Count);
		Sprite newSprite = _planetShuffleBag[sprIndex];
		
		_planetShuffleBag.RemoveAt(sprIndex);
		
		if (_planetShuffleBag.Count < 1)
		{
			_planetShuffleBag.AddRange(_planetTextures);
		}
		
		return newSprite;
	}
	
	private void DestroyPlanet(PlanetBehaviour planet)
	{
		_activePlanets.Remove (planet);
		planet.DestroyPlanet();
	}
}
