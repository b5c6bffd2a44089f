using UnityEngine;

public class HidePlatform : MonoBehaviour
{
	public bool hideApple;
	public bool hideGoogle;
	public bool hideAmazon;
	public bool hideWeb;
	private ElvoniaTools elvoniaTools;
	
	
	/// <summary>
	/// Checked on every enable. Without a ElvoniaTools nothing is hidden.
	/// </summary>
	void OnEnable()
	{
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (!elvoniaTools)
		{
			return;
		}
		
		//Check for google
		if (hideGoogle && elvoniaTools.platform == "google")
		{
			Destroy(gameObject);
		}
		//Check for amazon
		if (hideAmazon && elvoniaTools.platform == "amazon")
		{
			Destroy(gameObject);
		}
	}
}
