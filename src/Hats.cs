/*
 * Shows the chosen hat sprite, looked up by name in the hats array. The name is saved under the
 * PlayerPrefs key "activehat", so the choice carries across sessions. Start restores it, and a
 * swap with effect also spawns swapPrefabToShow and plays swapSound through the shared
 * ElvoniaTools.
 */
using UnityEngine;

public class Hats : MonoBehaviour
{
	public string hatName;
	public Sprite[] hats;
	public SpriteRenderer hatSprite;
	
	public Transform swapPrefabToShow;
	public AudioClip swapSound; //Sounds better on hat
	private ElvoniaTools elvoniaTools;
	

	void Start()
	{
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		// A saved hat name overrides the Inspector default.
		hatName = PlayerPrefs.GetString("activehat", hatName);
		SwapHat(hatName); //Initialize Sprite
	}
	
	private void SwapHatWithEffect(string newHat)
	{
		// Choosing the current hat again plays no effect or sound.
		if (hatName == newHat)
		{
			return;
		}
		SwapHat(newHat);
		
		//Show Prefab
		if (swapPrefabToShow)
		{
			Instantiate(swapPrefabToShow, transform.position, Quaternion.identity);
		}
		
		//Play Sound
		if (swapSound)
		{
			elvoniaTools.PlaySound(swapSound);
		}
	}
	
	private void SwapHat(string newHat)
	{
		// GetSprite returns null when no sprite has that name, which clears the renderer.
		hatSprite.sprite = GetSprite(newHat);
		hatName = newHat;
		PlayerPrefs.SetString("activehat", hatName);
	}
	
	private void RandomHat()
	{
		hatSprite.sprite = hats[Random.Range(0, hats.Length)];
	}
	
	private Sprite GetSprite(string whichName)
	{
		Sprite mySprite = null;
		foreach(Sprite mySpr in hats)
		{
			if (mySpr.name == whichName)
			{
				mySprite = mySpr;
				break;
			}
		}
		
		return mySprite;	
	}
}
