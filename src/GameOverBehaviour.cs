/*
 * Shows the game-over sprite with the final score centred 100 pixels below the middle of the
 * screen, then after five seconds hides it and returns to the main menu.
 */
using UnityEngine;

public class GameOverBehaviour : MonoBehaviour {

	public MainGameControllerBehaviour MainController;
	public GUISkin FinalScoreSkin;
	
	private SpriteRenderer _sprite;
	
	private static float _timeToShow = 5.0f;
	private float _timePassed;
	
	// Use this for initialization
	void Start () 
	{
		_sprite = (SpriteRenderer)gameObject.GetComponent("SpriteRenderer");
	}
	
	/// <summary>
	/// Called once per frame while the state is GameOver. The timer is reset before the state
	/// change, so the next game over waits the full five seconds again.
	/// </summary>
	public void UpdateGameOverScreen()
	{
		if (!_sprite.enabled)
		{
			_sprite.enabled = true;
		}
		if (_timePassed > _timeToShow)
		{
			_sprite.enabled = false;
			_timePassed = 0;
			MainController.PushGameState(MainGameControllerBehaviour.GameState.MainMenu);
		}
		_timePassed += Time.deltaTime;
	}
	
	private void OnGUI()
	{
		// OnGUI runs outside the state machine, so the sprite's enabled flag decides whether the
		// score label is drawn.
		if (_sprite.enabled)
		{
			string finalScore = "Final Score: " + ScoreManagerBehaviour.Score.ToString();
			GUI.skin = FinalScoreSkin;
			Vector2 displaySize = (GUI.skin.GetStyle("Label").CalcSize(new GUIContent(finalScore)));
			GUI.Label (new Rect(Screen.width/2 - displaySize.x/2, Screen.height/2 - displaySize.y/2 + 100, displaySize.x, displaySize.y),
			           finalScore);
		}
	}
}
