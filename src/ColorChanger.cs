/*
 * Fades the sprite toward a color received by message in 100 steps of 0.01, spaced
 * 0.01*changeSpeed seconds apart, so one fade takes changeSpeed seconds. After changeSpeed*2
 * seconds it fades back to the sprite's starting color.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
	private SpriteRenderer mySprite;
	private float counter;
	public float changeSpeed = 1f;
	public bool fadeBack;
	private Color startColor = Color.white;
	private Color endColor = Color.white;
	private Color origColor = Color.white;

	// Use this for initialization
	void Start ()
	{
		mySprite = gameObject.GetComponent<SpriteRenderer>();
		origColor = mySprite.color;
	}
	
	void ChangeColor (Color newColor)
	{
		// Stops a fade in progress so two lerps don't both write the color.
		CancelInvoke("UpdateColor");
		
		startColor = mySprite.color;
		endColor = newColor;
		counter = 0f;
		InvokeRepeating("UpdateColor", 0.01f*changeSpeed, 0.01f*changeSpeed);
		
		CancelInvoke("ChangeBack");
		Invoke("ChangeBack", changeSpeed*2);
	}
	
	void UpdateColor ()
	{
		counter += 0.01f;
		mySprite.color = Color.Lerp(startColor, endColor, counter);
		if (counter >= 1f)
			CancelInvoke("UpdateColor");
	}
	
	void ChangeBack ()
	{
		ChangeColor(origColor);
	}
}
