/*
 * Hides every child of this object on enable and shows them again when ShowHint is received.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
	private Transform[] allChildren;

	void Awake()
	{
		// The array includes this object's own Transform, which the loops skip; children inactive
		// at Awake are not collected.
		allChildren = GetComponentsInChildren<Transform>();
	}
	
	void OnEnable()
	{
		//Hide Children only if different from hint
		foreach (Transform newChild in allChildren)
		{
			if(newChild != transform)
				newChild.gameObject.SetActive(false);
		}
	}
	
	void ShowHint()
	{
		//Show Children
		foreach (Transform newChild in allChildren)
		{
			if(newChild != transform)
				newChild.gameObject.SetActive(true);
		}
	}
}
