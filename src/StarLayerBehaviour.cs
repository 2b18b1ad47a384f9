/*
 * Scrolls a starfield made of two stacked copies of an image downward at a constant speed,
 * freezing while paused. When one image has moved below the object named BottomWall, it is moved
 * on top of the other, so the pair loops without end.
 */
using UnityEngine;

public class StarLayerBehaviour : MonoBehaviour {
	
	public float Speed;
	public GameObject TopImage;
	public GameObject BottomImage;
	
	private SpriteRenderer _topRenderer;
	private Rigidbody2D _topBody;
	
	private SpriteRenderer _bottomRenderer;
	private Rigidbody2D _bottomBody;
	
	private GameObject _removalZone;
	
	private void Start () {
		_topBody = TopImage.rigidbody2D;
		_topRenderer = (SpriteRenderer)TopImage.GetComponent("SpriteRenderer");
		
		_bottomBody = BottomImage.rigidbody2D;
		_bottomRenderer = (SpriteRenderer)BottomImage.GetComponent("SpriteRenderer");
		
		// The top image is placed one full image height above the bottom one, so the two edges
		// meet with no gap.
		float topImageY = BottomImage.transform.position.y + _bottomRenderer.bounds.size.y;
		TopImage.transform.position = (new Vector2(BottomImage.transform.position.x, topImageY));
		
		_removalZone = GameObject.Find ("BottomWall");
		
	}
	
	public void UpdateLayer(MainGameControllerBehaviour.GameState currentState)
	{
		if (currentState == MainGameControllerBehaviour.GameState.Paused)
		{
			_topBody.velocity = Vector2.zero;
			_bottomBody.velocity = Vector2.zero;
			return;
		}
		else
		{
			
			_topBody.velocity = new Vector2(0.0f, Speed * -1);
			_bottomBody.velocity = new Vector2(0.0f, Speed * -1);
		

			// The wrap check runs only when not paused, so a frozen layer never swaps images.
			ResetImage();
		}
	}
	
	
	private void ResetImage()
	{
		
		// This tests whether the bottom image's top edge, its centre plus half its height, is
		// below the wall. If so, the image is moved one height above the top image.
		if (BottomImage.transform.position.y + 
			_bottomRenderer.bounds.extents.y < _removalZone.transform.position.y)
		{
			float topImageY = _topBody.transform.position.y + _topRenderer.bounds.size.y;
			
			BottomImage.transform.position = (
				new Vector2(TopImage.transform.position.x, topImageY)
				);
		}
		
		// The same swap for the top image, measured with the sprite's local bounds instead of the
		// renderer's world bounds.
		if (TopImage.transform.position.y + 
			_topRenderer.sprite.bounds.max.y < _removalZone.transform.position.y)
		{
			float bottomImageY = _bottomBody.transform.position.y + _bottomRenderer.bounds.size.y;
			
			TopImage.transform.position = (
				new Vector2(BottomImage.transform.position.x, bottomImageY)
				);
		}
		
	}
}
