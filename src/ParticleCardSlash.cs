using UnityEngine;

public class ParticleCardSlash : MonoBehaviour {

    ParticleSystem slash;

    // Use this for initialization
    void Start()
    {
        slash = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update() {
        // Removes itself once the system has no live particles left.
        if (!slash.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
