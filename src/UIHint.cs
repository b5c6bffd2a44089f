/*
 * On enable or refresh, deactivates this object unless its name equals the current hint in
 * ElvoniaTools.
 */
using UnityEngine;

public class UIHint : MonoBehaviour {
	
	private ElvoniaTools elvoniaTools;
	
	void Awake () {
		
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
	}
	
	void OnEnable () {
		
		if (!elvoniaTools) return;
		
		if (elvoniaTools.hint != transform.name) {
			gameObject.SetActive(false);
		}
		
	}

	void RefreshDisplay() {
		OnEnable();
	}
}
