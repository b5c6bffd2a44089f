using UnityEngine;

public class ParticleBooster : MonoBehaviour {
	
	private int emissionRate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Emission drops by 300 per second, so a boost of 100 dies out in about a third of a
		// second.
		emissionRate -= Mathf.RoundToInt(300*Time.deltaTime);
		
		if (emissionRate < 0) {
			emissionRate = 0;
		}

		// Clamped at zero because a negative emission rate is not usable.
		particleSystem.emissionRate = emissionRate;
	}
	
	void BoostParticles() {
		emissionRate = 100;
	}
}
