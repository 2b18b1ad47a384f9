using UnityEngine;

public class AlienBehaviour : MonoBehaviour {

	private float _speed;
	private bool _shouldBeDestroyed;
	private bool _shouldDestroyPlayer;
	
	public void SetRandomSpeed(float min, float max)
	{
		_speed = Random.Range(min, max);
	}
	
	/// <summary>
	/// Moved through the transform, not a velocity, so an alien moves only while the factory
	/// updates it and stands still while paused.
	/// </summary>
	public void UpdateEnemy(MainGameControllerBehaviour.GameState currentState)
	{
		if (currentState == MainGameControllerBehaviour.GameState.Paused)
		{
			return;
		}
		transform.position = new Vector2(transform.position.x, transform.position.y - _speed * Time.deltaTime);
	}
	
	/// <summary>
	/// A shot alien scores; one reaching the player also destroys it; one reaching the bottom wall
	/// just goes. The factory does the actual destroy on its next update.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D colInfo)
	{
		if (colInfo.collider.tag == "Bullet")
		{
			ScoreManagerBehaviour.AddToScore(10);
			_shouldBeDestroyed = true;
		}
		else if (colInfo.collider.tag == "Player")
		{
			_shouldBeDestroyed = true;
			_shouldDestroyPlayer = true;
		}
		else if (colInfo.collider.tag == "BottomWall")
		{
			_shouldBeDestroyed = true;
		}
	}
	
	public bool ShouldBeDestroyed
	{
		get{return _shouldBeDestroyed;}
	}
	
	public bool ShouldDestroyPlayer
	{
		get{return _shouldDestroyPlayer;}
	}
	
	public void DestroyShip()
	{
		Destroy(gameObject);
	}
}
