/*
 * Acts as the central state machine. It keeps a stack of game states and, each frame, routes
 * updates to the menu, player, enemy, bullet, star and planet controllers according to the state
 * on top. Pausing pushes Paused over InGame and pausing again pops it, so resuming returns to the
 * earlier state. At start it sizes and places four boundary colliders around the camera view, then
 * pushes MainMenu, which must happen before any Peek.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGameControllerBehaviour : MonoBehaviour {

	public Camera mainCam;
	public PlayerController Player01;
	public BoxCollider2D leftWall;
	public BoxCollider2D rightWall;
	public BoxCollider2D topWall;
	public BoxCollider2D bottomWall;
	public MainMenuBehaviour mainMenu;
	public GameOverBehaviour gameOverScreen;
	
	public EnemyFactory enemyFactoryInstance;
	public BulletFactory bulletFactoryInstance;
	public PlanetFactory planetFactoryInstance;
	
	public StarScrollingController starController;
	
	public GameObject pauseMenu;
	
	public KeyCode quitGame;
	
	/// <summary>
	/// The top of the stack is the current state. Peek throws on an empty stack, so the stack is
	/// only cleared in the MainMenu push, which refills it at once.
	/// </summary>
	private Stack<GameState> _gameStateStack;
	/// <summary>
	/// Set when the start key launches a game and cleared when that key is released, so the same
	/// press cannot also count as the pause key.
	/// </summary>
	private bool _isStartKeyDown;
	
	public bool IsStartKeyDown
	{
		get {return _isStartKeyDown;}
		set {_isStartKeyDown = value;}
	}
	
	public enum GameState
	{
		MainMenu, InGame, Paused, GameOver
		
	}

	private void Start () {
	
		/**The walls for the actual playspace are now scaled to the screen size itself. This means
		we don't have to use the orthographic projection. And also means that we don't have to use
		a field of view to calculate the playspace.**/
		
		Screen.showCursor = false;
		
		_gameStateStack = new Stack<GameState>();
		
		// Each wall is 1 unit thick. The top and bottom walls are centred 2.5 units past the
		// visible edges, so their inner faces are 2 units out of view. The side walls are centred
		// 0.5 units out, so their inner faces line up with the screen edges.
		topWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width * 2,0,0)).x,1);
		topWall.gameObject.transform.position = new Vector2(0, mainCam.ScreenToWorldPoint(
			new Vector3(0,Screen.height,0)).y + 2.5f);
		
		bottomWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width * 2,0,0)).x,1);
		bottomWall.gameObject.transform.position = new Vector2(0, mainCam.ScreenToWorldPoint(
			new Vector3(0,0,0)).y - 2.5f);
		
		leftWall.size = new Vector2(1, mainCam.ScreenToWorldPoint(new Vector3(0,Screen.height * 2, 0)).y);
		leftWall.gameObject.transform.position = new Vector2(mainCam.ScreenToWorldPoint(
			new Vector3(0,0,0)).x - .5f, 0);
		
		rightWall.size = new Vector2(1,mainCam.ScreenToWorldPoint(new Vector3(0,Screen.height * 2,0)).y);
		rightWall.gameObject.transform.position = new Vector2(mainCam.ScreenToWorldPoint(
			new Vector3(Screen.width,0,0)).x + .5f, 0);
		
		PushGameState(GameState.MainMenu);
	}
	
	private void Update () {
		
		// Common controls run before the state switch, so Escape quits in every state.
		UpdateCommonControls();
		
		switch (_gameStateStack.Peek())
		{
		case GameState.MainMenu: 
			mainMenu.UpdateMenu();
			break;
			
		case GameState.InGame:
			Player01.UpdatePlayerControls(GetGameState());
			enemyFactoryInstance.UpdateFactory(GetGameState());
			break;
		
		case GameState.Paused:
			Player01.UpdatePlayerControls(GetGameState());
			break;
		
		case GameState.GameOver:
			gameOverScreen.UpdateGameOverScreen();
			// Enemies keep updating during GameOver, so the aliens still on screen keep moving and
			// get cleaned up, although none spawn.
			enemyFactoryInstance.UpdateFactory(GetGameState());
			break;
		}
		
		// Bullets, stars and planets update in every state. Bullets and planets zero their own
		// velocity when given Paused.
		bulletFactoryInstance.UpdateFactory(GetGameState());
		
		starController.UpdateStars(GetGameState());
		
		planetFactoryInstance.UpdatePlanets(GetGameState());
	}
	
	private void UpdateCommonControls()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
	 		Application.Quit();
		}
		if (IsStartKeyDown && Input.GetKeyUp(mainMenu.startButton))
		{
			IsStartKeyDown = false;
		}
	}
	
	public void PushGameState(GameState gState)
	{
		switch(gState)
		{
		case GameState.MainMenu:
			// Coming from GameOver, the stack holds MainMenu, InGame and GameOver. Clearing it
			// drops that session, so the stack does not grow each round.
			if (_gameStateStack.Count > 0 && _gameStateStack.Peek() == GameState.GameOver)
			{
				_gameStateStack.Clear();
			}
			mainMenu.ShowMenu(true);
			enemyFactoryInstance.ResetFactoryDefaults();
			_gameStateStack.Push(gState);
			break;
			
		case GameState.InGame:
			// The score reset and the intro start come before the push, so the first InGame frame
			// sees a zero score and the ship in intro mode.
			ScoreManagerBehaviour.ResetScore();
			Player01.PlayIntroCutscene();
			_gameStateStack.Push(gState);
			break;
			
		case GameState.Paused:
			// This case toggles the pause. With Paused on top, popping it resumes the state below;
			// otherwise Paused is pushed and the pause menu is shown.
			if (_gameStateStack.Peek() == GameState.Paused)
			{
				pauseMenu.SetActive(false);
				_gameStateStack.Pop();
			}
			else
			{
				pauseMenu.SetActive(true);
				_gameStateStack.Push(gState);
			}
			break;
			
		// No cleanup happens here, because the later MainMenu push clears the stack.
		case GameState.GameOver:
			_gameStateStack.Push(gState);
			break;
			
		}
	
	}
	
	public GameState GetGameState()
	{
		// Throws if the stack is empty, so callers must wait until Start has pushed MainMenu.
		return _gameStateStack.Peek();
	}
	
}
