/*
 * Keeps the sprite on this object stretched to the full screen size, resizing it in LateUpdate
 * only when the screen width or height differs from the size last applied.
 */
using UnityEngine;

public class SpriteClipToScreen : MonoBehaviour {
	UISprite _sprite;
	private IntVector2 _saved_screen_size = new IntVector2(0,0);
	
	// Use this for initialization
	void Awake () {
		_sprite = GetComponent<UISprite>();
		_sprite.type = UISprite.Type.Sliced;
	}
	
	void Start()
	{
		SetClip();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if( _saved_screen_size != new IntVector2(Screen.width,Screen.height) )
		{
			SetClip();
		}
	}
	
	private void SetClip()
	{
		_saved_screen_size = new IntVector2(Screen.width,Screen.height);
		_sprite.width = _saved_screen_size.x;
		_sprite.height = _saved_screen_size.y;
	}
}
