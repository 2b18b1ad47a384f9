/*
 * Spawns bullets just above a given position and updates each one every frame, removing any bullet
 * that has flagged itself for destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletFactory : MonoBehaviour {

	public BulletController bulletPrefab;
	
	private List<BulletController> _activeBullets;
	private List<BulletController> _tempBullets;
	
	private void Start () {
		_activeBullets = new List<BulletController>();
		_tempBullets = new List<BulletController>();
	}
	
	public void UpdateFactory(MainGameControllerBehaviour.GameState currentState)
	{
		// The loop runs over a copy so DestroyBullet can remove entries from _activeBullets
		// without breaking the foreach enumerator.
		_tempBullets.Clear();
		_tempBullets.AddRange(_activeBullets);
		
		foreach(BulletController bullet in _tempBullets)
		{
			bullet.UpdateBullet (currentState);
			if (bullet.ShouldBeDestroyed)
			{
				DestroyBullet(bullet);
			}
		}
	}
	
	public void GenerateBullet(Vector2 position, Quaternion rotation)
	{
		// The 1.5 unit upward offset starts the bullet above the position passed in, which the
		// player sets to the ship's position.
		Vector2 spawnPos = new Vector2(position.x, position.y + 1.5f);
		BulletController bullet = Instantiate(bulletPrefab, spawnPos, rotation) as BulletController;
		_activeBullets.Add(bullet);
	}
	
	
	private void DestroyBullet(BulletController bullet)
	{
		_activeBullets.Remove(bullet);
		bullet.DestroyBullet();
	}
}
