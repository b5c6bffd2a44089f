/*
 * Shows a reward object matching the player's level as a child of this transform, replacing any
 * earlier one. It destroys itself when no ElvoniaTools exists, and clears the shown award each
 * time it is enabled.
 */
using UnityEngine;

public class LevelUpAward : MonoBehaviour {
	
    public AudioClip unlockItemExplode;
    public Transform[] awardPrefabs;
	
	private ElvoniaTools elvoniaTools;
	
	private Transform lastAwardPrefab;

	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (!elvoniaTools) {
			Destroy(gameObject);
		}
	}
	
	void ShowItem() {
		if (lastAwardPrefab) {
			Destroy(lastAwardPrefab.gameObject);
		}

		if (elvoniaTools.level - 2 >= 0) {
			
			if (unlockItemExplode) {
				elvoniaTools.PlaySound(unlockItemExplode);
			}
			
			// Awards start at level 2, so level 2 uses the first prefab, and higher levels reuse
			// the last one; for example, level 9 with four prefabs gives index 3.
			int skinIndex = elvoniaTools.level - 2;
			if (skinIndex >= awardPrefabs.Length) {
				skinIndex = awardPrefabs.Length - 1;
			}
			
			lastAwardPrefab = Instantiate(awardPrefabs[skinIndex], transform.position, Quaternion.identity) as Transform;
			if (lastAwardPrefab) {
				lastAwardPrefab.parent = transform;
				lastAwardPrefab.localPosition = Vector3.zero;
				lastAwardPrefab.localScale = Vector3.one;
			}
			
		}
	
	}
	
	void OnEnable() {
		if (lastAwardPrefab) {
			Destroy(lastAwardPrefab.gameObject);
		}
	}

}
