/*
 * Tints a particle system and its first child by CardParticleState, restarting emission whenever
 * the state changes. The child gets the same hue with stronger alpha.
 */
using UnityEngine;

public class ParticleLineGeneric : MonoBehaviour {

    [HideInInspector]
    public CardParticleState state;
    private CardParticleState lastState;
    private ParticleSystem particleSystem;
    private ParticleSystem particleSystemChild;

    // Use this for initialization
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
        // The first child transform must carry a ParticleSystem.
        particleSystemChild = transform.GetChild(0).GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // lastState starts at the enum's zero value, so a state equal to it sets no colours until
        // it first changes.
        if(lastState != state)
        {
            // Stopped before recolouring and played again after. The module structs write straight
            // through to the systems.
            particleSystem.Stop();
            var main = particleSystem.main;
            var childMain = particleSystemChild.main;
            // A state with no case here keeps the old colours but still restarts the system.
            switch (state)
            {
                case CardParticleState.blue:
                    main.startColor = new Color(0, 0.30f, 1, 0.22f);
                    childMain.startColor = new Color(0, 0.30f, 1, 0.7f);
                    break;
                case CardParticleState.red:
                    main.startColor = new Color(1, 0.26f, 0.26f, 0.22f);
                    childMain.startColor = new Color(1, 0.26f, 0.26f, 0.7f);
                    break;
                case CardParticleState.white:
                    main.startColor = new Color(1, 1, 1, 0.22f);
                    childMain.startColor = new Color(1, 1, 1, 0.7f);
                    break;
            }
            particleSystem.Play();
        }
        lastState = state;
    }
}
