/*
 * Advances every ParticleSystem found under this object in Awake by the unscaled frame time each
 * Update, so they keep animating when Time.timeScale is zero.
 */
using UnityEngine;

public class ParticleIgnoreTimeScale : MonoBehaviour {
	ParticleSystem[] particles;
	
	void Awake() {
		particles = gameObject.GetComponentsInChildren<ParticleSystem>();
	}
	
	void Update() {
		for (int i = 0; i < particles.Length; i++) {
			particles[i].Simulate(Time.unscaledDeltaTime, false, false);
		}
	}
}
