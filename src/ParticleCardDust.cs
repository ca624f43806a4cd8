/*
 * Once its particles die out, a pooled instance is parked far away, cleared and disabled for
 * reuse, while an instance outside the pool is destroyed.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ParticleCardDust : MonoBehaviour {

    ParticleSystem dust;
    [HideInInspector]
    public bool isInPool;

	// Use this for initialization
	void Start () {
        dust = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!dust.IsAlive())
        {
            // Destroy takes effect at the end of the frame, so the lines below still run for it.
            if(!isInPool) Destroy(gameObject);
            transform.position = new Vector3(1000, 0, 0);
            dust.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            gameObject.SetActive(false);
        }
	}
}
