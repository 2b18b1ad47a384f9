/*
 * Drives the player ship: an intro that flies it up from below the screen to a fixed height, left
 * and right movement with rate-limited shooting while InGame, and the pause toggle. Destroying the
 * ship spawns an explosion, deactivates the ship and pushes GameOver.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	public MainGameControllerBehaviour MainController;
	public BulletFactory BulletFactoryInstance;
	public SpriteRenderer bigExplosionPrefab;
	
	public KeyCode moveLeft;
	public KeyCode moveRight;
	public KeyCode pauseGame;
	public KeyCode shootButton;
	
	public GameObject flameChild;
	public AudioSource ShootSound;
	
	private Vector2 _finalCutsceneY;
	
	private bool _isPlayingIntro;
	private static float _introVelocityY = 4.0f;
	private float _currentYVelocity;
	
	private float _speed = 10.0f;
	
	private static float _reloadTime = 0.3f;
	private float _reloadTimer;
	
	private void Start()
	{
		_reloadTimer = _reloadTime;
		// The target height is the world y of the point 175 pixels above the bottom of the screen.
		_finalCutsceneY = new Vector2(0.0f, MainController.mainCam.ScreenToWorldPoint(new Vector3(
			0,175,0)).y);
	}
	
	public void UpdatePlayerControls(MainGameControllerBehaviour.GameState currentState)
	{
		if (_isPlayingIntro)
		{
			// The intro velocity is set first, so in any state other than InGame the else branch
			// below overrides it and the ship holds still.
			rigidbody2D.velocity = new Vector2(0.0f, _introVelocityY);
			Vector3 shipPos = transform.position;
			if (shipPos.y >= _finalCutsceneY.y)
			{
				_isPlayingIntro = false;
				transform.position = new Vector2(transform.position.x, _finalCutsceneY.y);
				_currentYVelocity = 0.0f;
				flameChild.SetActive(false);
			}
		}
		
		if (currentState == MainGameControllerBehaviour.GameState.InGame)
		{
			if (Input.GetKey(moveRight))
			{
				// During the intro, _currentYVelocity keeps the upward climb while the ship steers
				// sideways; after the intro it is zero.
				rigidbody2D.velocity = new Vector2(_speed, _currentYVelocity);
			}
			else if (Input.GetKey(moveLeft))
			{
				rigidbody2D.velocity = new Vector2(_speed * -1, _currentYVelocity);
			}
			else
			{
				// With no input, the intro's upward velocity is left in place.
				if (!_isPlayingIntro)
				{
					rigidbody2D.velocity = new Vector2(0.0f, 0.0f);
				}
			}
			
			// GetKeyDown fires once per press, and at least 0.3 seconds must pass since the last
			// shot.
			if (Input.GetKeyDown(shootButton) && _reloadTimer >= _reloadTime)
			{
				ShootSound.audio.Play();
				BulletFactoryInstance.GenerateBullet(new Vector2(transform.position.x, transform.position.y),
				                                    transform.rotation);
				_reloadTimer = 0;
			}
			// The timer stops growing once it reaches the reload time, and only a shot resets it.
			if (_reloadTimer < _reloadTime)
			{
				_reloadTimer += Time.deltaTime;
			}
		}
		else
		{
			rigidbody2D.velocity = new Vector2(0.0f, 0.0f);
		}
		
		// IsStartKeyDown blocks pausing until the start key is released, which matters if start
		// and pause share a key.
		if (Input.GetKeyDown(pauseGame) && !MainController.IsStartKeyDown)
		{
			MainController.PushGameState(MainGameControllerBehaviour.GameState.Paused);
			return;
		}
	}
	
	public void DestroyShip()
	{
		Instantiate(bigExplosionPrefab, transform.position, transform.rotation);
		// Deactivating the ship makes EnemyFactory skip further DestroyShip calls, because it
		// checks activeSelf first.
		gameObject.SetActive(false);
		MainController.PushGameState(MainGameControllerBehaviour.GameState.GameOver);
	}
	
	public void PlayIntroCutscene()
	{
		_isPlayingIntro = true;
		// The ship starts 1.75 units below the bottom edge, so it flies in from out of view.
		Vector2 introPos = new Vector2(0, MainController.mainCam.ScreenToWorldPoint(
			new Vector3(0,0,0)).y - 1.75f);
		transform.position = introPos;
		_currentYVelocity = _introVelocityY;
		gameObject.SetActive(true);
		flameChild.SetActive(true);
	}
}
