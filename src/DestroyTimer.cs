using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
	public int removeAfterSeconds = 5;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Created objects are removed on every game reset.
	/// </summary>
	void ElvoniaReset ()
	{
		Destroy(gameObject);
	}
}
