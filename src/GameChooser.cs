/*
 * Persists the chosen game and platform settings across scenes and loads the scene named gameName
 * on start.
 */
using UnityEngine;

public class GameChooser : MonoBehaviour
{
	public string gameName;
	public string platform;
	public bool device2;
	public string version = "1.0"; //Update version once here
	

	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	void Start()
	{
		Application.LoadLevel(gameName);
	}
}
