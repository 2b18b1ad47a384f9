/*
 * Passes the game state to each star layer in StarLayers, in array order, once per call.
 */
using UnityEngine;

public class StarScrollingController : MonoBehaviour {

	public StarLayerBehaviour[] StarLayers;
	
	public void UpdateStars(MainGameControllerBehaviour.GameState currentState)
	{
		foreach(StarLayerBehaviour layer in StarLayers)
		{
			layer.UpdateLayer(currentState);
		}
	}
}
