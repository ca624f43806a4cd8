/*
 * Stops emission after a frame countdown instead of immediately. StopParticles arms a stop with a
 * 10-frame delay, and Update stops emitting once and lets live particles finish. StartParticles
 * plays again and re-arms.
 */
using UnityEngine;

public class rowTriggerParticles : MonoBehaviour {

	private ParticleSystem particleSystem;

	private bool StoppingParticleSystem;
	private bool alreadyStopped;
	private int stopDelay = 20;

	void OnDisable ()
	{
	}

	void Start () {
		particleSystem = GetComponent<ParticleSystem> ();
	}

	void Update () {

		// The counter runs every frame whether or not a stop is pending, so it starts at 20 frames
		// after creation.
		if (stopDelay > 0) {
			stopDelay--;
		} else {
			if (StoppingParticleSystem && !alreadyStopped) {
				// Passing false leaves child systems emitting. StopEmitting lets particles already
				// alive finish.
				particleSystem.Stop (false, ParticleSystemStopBehavior.StopEmitting);
				alreadyStopped = true;

				StoppingParticleSystem = false;
			}
		}
	}

	public void StopParticles(){
		// The request is ignored when nothing is emitting.
		if (particleSystem.isEmitting) {
			StoppingParticleSystem = true;
			stopDelay = 10;
		}
	}

	public void StartParticles(){
		particleSystem.Play ();
		alreadyStopped = false;
	}
}
