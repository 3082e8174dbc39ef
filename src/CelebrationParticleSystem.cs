/*
 * Plays celebration effects from a pool of particle systems at random local positions, spaced in
 * time. A system that has stopped is switched off, which returns it to the pool. After Disable, no
 * new effects start, and the whole object switches off once every system is inactive.
 */
using UnityEngine;

public class CelebrationParticleSystem : MonoBehaviour {

	public ParticleSystem[] particleSystems;

	public float maxWaitForNextParticle = 1f;

	public float minRandomXRange = -1f;

	public float maxRandomXRange = 1f;

	public float minRandomYRange = 0f;

	public float maxRandomYRange = 2f;

	float time;
	bool isDisable;

	// Update is called once per frame
	void Update () {
		// Finished systems are deactivated so that GetInactiveParticle can hand them out again.
		for (int i = 0; i < particleSystems.Length; i++) {
			if (particleSystems[i].gameObject.activeSelf && particleSystems[i].isStopped) {
				particleSystems[i].gameObject.SetActive (false);
			}
		}
		if (time > 1 && !isDisable) {
			PlayParticle ();
			time = 0;
		} else {
			// time counts fractions of maxWaitForNextParticle. With a wait of 0.5, it rises by
			// twice deltaTime each frame and passes 1 after about half a second.
			time += Time.deltaTime / maxWaitForNextParticle;
		}
		// Until every system has stopped on its own, the object stays active.
		if (isDisable) {
			bool allDisable = true;
			for (int i = 0; i < particleSystems.Length; i++) {
				if (particleSystems [i].gameObject.activeSelf) {
					allDisable = false;
				}
			}
			if (allDisable) {
				gameObject.SetActive (false);
			}
		}
	}

	void PlayParticle(){

		ParticleSystem p = GetInactiveParticle ();
		// The value is null when every system is busy, and then this spawn is skipped.
		if (p != null) {
			p.gameObject.SetActive (true);
			p.transform.localPosition = new Vector2 (Random.Range (minRandomXRange, maxRandomXRange), Random.Range (minRandomYRange, maxRandomYRange));
			p.Play ();
		}
	}

	ParticleSystem GetInactiveParticle(){
		for (int i = 0; i < particleSystems.Length; i++) {
			if(!particleSystems[i].gameObject.activeSelf){
				return particleSystems[i];
			}
		}
		return null;
	}

	public void Disable(){
		isDisable = true;
	}
}
