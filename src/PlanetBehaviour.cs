/*
 * A background planet that gets a random speed, size, rotation and draw order at start. It drifts
 * downward unless paused and flags itself for removal once it leaves the bottom wall's trigger.
 */
using UnityEngine;

public class PlanetBehaviour : MonoBehaviour {
	
	private float        _movementSpeed;
	private bool         _shouldBeDestroyed;
	
	private void Start () 
	{
		_movementSpeed = Random.Range (0.08f, 0.5f);
		
		float newScale = Random.Range (0.1f, 0.8f);
		transform.localScale = new Vector3(newScale, newScale, 1.0f);
		
		// The integer overload gives a whole-degree angle from 0 to 359, because the upper bound
		// is excluded.
		float newRotation = Random.Range(0,360);
		transform.eulerAngles = new Vector3(0.0f, 0.0f, newRotation);
		
		// A random sorting order from -100 to 99 makes overlapping planets stack in varied order.
		int orderLayer = Random.Range (-100, 100);
		renderer.sortingOrder = orderLayer;
	}
	
	private void OnTriggerExit2D(Collider2D colInfo)
	{
		if (colInfo.gameObject.tag == "BottomWall")
		{
			_shouldBeDestroyed = true;
		}
	}
	
	public void UpdatePlanet(MainGameControllerBehaviour.GameState currentState)
	{
		if (currentState == MainGameControllerBehaviour.GameState.Paused)
		{
			rigidbody2D.velocity = Vector2.zero;
			return;
		}
		else
		{
			rigidbody2D.velocity = new Vector2(0.0f, (_movementSpeed * -1.0f));
		}
	}
	
	public bool ShouldBeDestroyed
	{
		get{return _shouldBeDestroyed;}
	}
	
	public void DestroyPlanet()
	{
		Destroy(gameObject);
	}
}
