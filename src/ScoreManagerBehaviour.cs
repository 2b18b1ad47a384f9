/*
 * Keeps the score in a static field shared by all instances and draws it in the top-right corner,
 * 5 pixels from the right edge, in every state except the main menu.
 */
using UnityEngine;

public class ScoreManagerBehaviour : MonoBehaviour {

	public GUISkin ScoreSkin;
	public MainGameControllerBehaviour MainController;
	
	/// <summary>
	/// The field is static, so GameOverBehaviour and MainGameControllerBehaviour reach it through
	/// the class without holding an instance.
	/// </summary>
	private static int _playerScore;
	
	public static void AddToScore(int points)
	{
		_playerScore += points; 
	}
	
	public static void ResetScore()
	{
		_playerScore = 0;
	}
	
	public static int Score
	{
		get{return _playerScore;}
	}
	
	private void OnGUI()
	{
		if (MainController.GetGameState() != MainGameControllerBehaviour.GameState.MainMenu)
		{
			string scoreOut = "SCORE:\n" + _playerScore.ToString();
			GUI.skin = ScoreSkin;
			
			Vector2 displaySize = (GUI.skin.GetStyle("Label").CalcSize(new GUIContent(scoreOut)));
			
			GUI.Label(new Rect(Screen.width - displaySize.x - 5, 10, displaySize.x, displaySize.y), scoreOut);
			
		}
		
	}
	

}
