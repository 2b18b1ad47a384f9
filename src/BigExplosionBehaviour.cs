/*
 * Plays the scene's explosion sound once, then fades its own sprite to transparent and destroys
 * its object.
 */
using UnityEngine;
public class BigExplosionBehaviour : MonoBehaviour {

	private SpriteRenderer sRenderer;
	private float fadeValue = 1.0f;
	private float fadeAmount = 0.05f;

	void Start () {
		sRenderer = (SpriteRenderer) GetComponent("SpriteRenderer");
		GameObject.Find("ExplosionSound").audio.Play ();
	}

	void Update () {
	
		sRenderer.color = new Color(1.0f,1.0f,1.0f, fadeValue);
		// Alpha drops 0.05 per frame from 1.0, so it goes below zero after about 21 frames, and
		// the fade speed follows the frame rate.
		fadeValue -= fadeAmount;

		if (fadeValue < 0)
		{
			Destroy(this.gameObject);
		}
	}
}
