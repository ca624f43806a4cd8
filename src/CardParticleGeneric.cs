/*
 * Controls the particle effect shown on a card: a particle system on this object plus three child
 * systems, tinted together. A change to cardParticleState is applied by UpdateParticle only on a
 * frame when GameManager has pending actions. Setting the state to none also stops and clears this
 * object's system once per change.
 */
using UnityEngine;

public class CardParticleGeneric : MonoBehaviour
{
    public CardParticleState cardParticleState;

    private CardParticleState lastCardParticleState;

    ParticleSystem[] particles;
    bool checkEnable = true;

    void Start ()
    {
        // Needs at least three children, each with a ParticleSystem; index 3 holds this object's
        // own system.
        particles = new ParticleSystem[4];

        //the child particles
        for (int i = 0; i < 3; i++)
            particles[i] = transform.GetChild(i).GetComponent<ParticleSystem>();
        //the static particle
        particles[3] = GetComponent<ParticleSystem>();

        UpdateParticle();
    }
	
	void Update ()
    {
        // lastCardParticleState is overwritten every frame, so a change made while no actions are
        // pending is not applied here later.
        if (cardParticleState != lastCardParticleState && GameManager.instance.pendingActions.Count > 0)
        {
            checkEnable = true;
            UpdateParticle();
        }

        if(cardParticleState == CardParticleState.none && checkEnable == true)
        {
            checkEnable = false;
            if (particles[3].isEmitting)
                particles[3].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
            
        lastCardParticleState = cardParticleState;
    }

    void UpdateParticle ()
    {
        //normal particle
        particles[3].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        switch (cardParticleState)
        {
            case CardParticleState.none:

                //time additive particles
                for (int i = 0; i < 4; i++)
                {
                    var main = particles[i].main;
                    // Alpha 0 makes newly emitted particles invisible; the white state uses alpha
                    // 0.22.
                    main.startColor = new Color(1, 1, 1, 0);
                }

                particles[3].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                break;

            case CardParticleState.white:

                //time additive particles
                for (int i = 0; i < 4; i++)
                {
                    var main = particles[i].main;
                    main.startColor = new Color(1, 1, 1, 0.22f);
                }
                particles[3].Play();
                break;
        }
    }
}
