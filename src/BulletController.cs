/*
 * Moves a bullet straight up at a fixed speed, or holds it still while paused, and sets a flag
 * when it hits the top wall; the owning factory reads that flag and calls DestroyBullet.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {

	
	
	private float speed = 5f;
	private bool _shouldBeDestroyed;
	
	private void OnCollisionEnter2D(Collision2D colInfo)
	{
		
		if (colInfo.collider.tag == "TopWall")
		{
			SetToDestroy();
		}
		return;
	}
	
	public bool ShouldBeDestroyed
	{
		get{return _shouldBeDestroyed;}
	}
	
	private void SetToDestroy()
	{
		_shouldBeDestroyed = true;
	}
	
	public void UpdateBullet(MainGameControllerBehaviour.GameState currentState)
	{
		if (currentState == MainGameControllerBehaviour.GameState.Paused)
		{
			// Velocity is set to zero on every paused call, and the next unpaused call restores
			// the upward speed.
			rigidbody2D.velocity = new Vector2(0.0f, 0.0f);
			return;
		}
		else
		{
			rigidbody2D.velocity = new Vector2(0.0f, speed);
		}
		
	}
	
	public void DestroyBullet()
	{
		Destroy(gameObject);
	}
}
