using UnityEngine;

public class MovingTexture : MonoBehaviour
{
	// Public variables
	// Texture scroll speed
	public float scrollx = -0.5f;
	public float Scrolly = 0.5f;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Offset grows with time since startup, so the scroll position depends on elapsed time,
		// not frame count.
		float OffsetX = Time.time * scrollx;
		float OffsetY = Time.time * Scrolly;
		// Apply offset to texture
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(OffsetX, OffsetY);
	}
}
