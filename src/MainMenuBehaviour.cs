/*
 * While the menu is the current state, polls the start and quit keys each frame. Starting marks
 * the start key as held, enters InGame and hides the menu object.
 */
using UnityEngine;

public class MainMenuBehaviour : MonoBehaviour {
	
	public KeyCode startButton;
	public KeyCode quitButton;
	
	public MainGameControllerBehaviour MainController;
	
	public void UpdateMenu()
	{
		if (Input.GetKeyDown(startButton))
		{
			MainController.IsStartKeyDown = true;
			MainController.PushGameState(MainGameControllerBehaviour.GameState.InGame);
			ShowMenu(false);
		}
		else if (Input.GetKeyDown(quitButton))
		{
	 		Application.Quit();
		}
	}
	
	public void ShowMenu(bool shouldShow)
	{
		gameObject.SetActive(shouldShow);
	}
}
