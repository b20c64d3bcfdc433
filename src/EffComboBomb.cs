/*
 * Restarts or stops every particle system found under this object, so a burst can be replayed from
 * its start.
 */
using UnityEngine;

public class EffComboBomb : MonoBehaviour {

	private ParticleSystem[] arrParticle;

	private void Awake() {
		arrParticle = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < arrParticle.Length; i++) {
		}
	}

	public void PlayComboBombEffect(float boxsizex) {
		// Stopping and rewinding to time 0 before Play makes a repeat call restart the burst.
		for (int i = 0; i < arrParticle.Length; i++) {
			arrParticle[i].Stop();
			arrParticle[i].time = 0;
			arrParticle[i].Play();
		}
	}

	public void StopComboBombEffect() {
		for (int i = 0; i < arrParticle.Length; i++) {
			arrParticle[i].Stop();
			arrParticle[i].time = 0;
		}
	}
}
