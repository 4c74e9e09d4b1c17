/*
 * Builds a sprite height pixels tall by repeating the rows of originalSprite's texture, then
 * replaces the BoxCollider2D to fit the new size. Outside play mode, OnGUI edits height and
 * rebuilds by calling Start again. Start therefore destroys the previous texture and sprite first.
 */
using UnityEngine;

public class TiledSprite : MonoBehaviour 
{
	[HideInInspector]
	public int height;
	 SpriteRenderer renderer;
	[SerializeField]
	Sprite originalSprite;
	Sprite newSprite;
	Texture2D target;

	void OnCollisionEnter2D(Collision2D other)
	{
		Debug.Log("ddddd");
	}

	void Start () 
	{    
		renderer = GetComponent<SpriteRenderer>();
		int w = originalSprite.texture.width;
		int h = originalSprite.texture.height;   
		if (target != null) { DestroyImmediate(target); }

		target = new Texture2D(w, height, TextureFormat.RGBA32, false);
		Color32[] pix  = originalSprite.texture.GetPixels32();
		Color32[] tpix = new Color32[w * height];

		// Take w 64, h 32 and height 80. The source has 2048 pixels and the target 5120, so target
		// pixel 2048 reads source pixel 0. The image repeats every 32 rows, 2.5 times.
		int curPixel = w * h;
		int dstPixel = w * height;

		int pixelCount = 0;

		for (int p = 0; p < tpix.Length; p++)
		{
			pixelCount = p;
			// Wraps the index back into the source pixels, so each repeat starts at the first one.
			while (pixelCount >= curPixel)
			{
				pixelCount -= curPixel;
			}
			try
			{
				tpix[p] = pix[pixelCount];
			}
			catch (System.Exception)
			{
			}
		}

		target.SetPixels32(tpix);
		target.Apply();

		if (newSprite != null) { DestroyImmediate(newSprite); }
		
		// The pivot is centred, with 100 pixels per unit.
		newSprite = Sprite.Create(target, new Rect(0, 0, w, height), new Vector2(0.5f,0.5f), 100);
		renderer.sprite = newSprite;

		if (GetComponent<BoxCollider2D>() != null) {
			DestroyImmediate(GetComponent<BoxCollider2D>());	
		}

		// The new collider takes its size from the sprite just assigned.
		gameObject.AddComponent<BoxCollider2D>();

	}

	void OnGUI()
	{
		if(!GenWindow.isPlayMode)
		{

			Vector3 pos = Camera.main.WorldToScreenPoint(transform.position - new Vector3(0.3f, -0.5f, 0) * 1);
			Rect positionRect = new Rect (pos.x, Screen.height - pos.y, 100, 25);
			GUI.contentColor = Color.white;

			// Editor field of at most three digits; a changed positive value rebuilds the sprite.
			string stringTo = GUI.TextArea(positionRect ,height.ToString(), 3);
			int newLargeHeight = 0;

			if(int.TryParse(stringTo , out newLargeHeight) && newLargeHeight > 0 && (height != newLargeHeight))
			{
				height = newLargeHeight;
				Start();
			}
		}
	}
}
