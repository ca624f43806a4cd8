/*
 * Plays the game's sound effects and end-game jingles through one shared instance that other
 * scripts reach as MoWSoundManager.instance, as ParticleManager does. Most effects play on source
 * with a random pitch and a fixed volume per clip. The allies effect plays on overlaySource
 * instead, and the three jingles reset the pitch to 1. AmbientSource and MusicSource are looked up
 * from the first two children in Start, so they stay null until Start has run.
 */
using UnityEngine;

public class MoWSoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several managers exist, the one whose Awake runs last wins.
    /// </summary>
    public static MoWSoundManager instance;

    public AudioSource source;
    public AudioSource overlaySource;
    /// <summary>
    /// Filled from child 0 in Start rather than from the Inspector.
    /// </summary>
    [HideInInspector]
    public AudioSource AmbientSource;
    [HideInInspector]
    public AudioSource MusicSource;

    public AudioSource HighAmbientSource;
    public AudioSource EndGameSource;

    [Header("Generic Sounds")]
    public AudioClip cardDrawn;
    public AudioClip menuSound;
    public AudioClip menuSelect;
    public AudioClip cardMove;
    public AudioClip cardSit;
    public AudioClip cardSitLight;
    public AudioClip cardUpLight;
    public AudioClip menuLose;
    public AudioClip cardAllies;

    [Header("FX Sounds")]
    public AudioClip blackSmoke;
    public AudioClip cardRez;
    public AudioClip cardSlash;
    public AudioClip menuClash;
    public AudioClip yourTurn;

    [Header("Endgame jingles")]
    public AudioClip victory;
    public AudioClip tie;
    public AudioClip defeat;

    public int volumeScale = 1;

    /// <summary>
    /// Bounds for the random pitch each effect applies; the float overload of Random.Range can
    /// return any value from 0.75 up to 1.5, both ends included.
    /// </summary>
    float lowPitchRange = 0.75f;
    float highPitchRange = 1.5f;

    private void Awake()
    {
        instance = this;
        // Replaces any Inspector assignment with the AudioSource on this GameObject; GetComponent
        // yields null if there is none.
        source = GetComponent<AudioSource>();
    }

    void Start()
    {
        // Needs at least two children: GetChild throws for a missing index, and GetComponent
        // returns null if a child has no AudioSource.
        AmbientSource = transform.GetChild(0).GetComponent<AudioSource>();
        MusicSource = transform.GetChild(1).GetComponent<AudioSource>();
    }

    public void PlayCardDrawnSound()
    {
        // The pitch is stored on the shared source and keeps this random value until the next call
        // sets it again.
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(cardDrawn, 1);
    }

    public void PlayCardAlliesSound()
    {
        // This is the only method here gated on the player's mute flag, and it plays on
        // overlaySource at a fixed 0.15 volume scale.
        if (!PlayerData.instance.sfxMute)
        {
            overlaySource.pitch = Random.Range(lowPitchRange, highPitchRange);
            overlaySource.PlayOneShot(cardAllies, 0.15f);
        }
    }

    public void PlayCardSitSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(cardSit, 0.1f);
    }

    public void PlayCardSitLightSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(cardSitLight, 0.4f);
    }

    public void PlayCardUpLightSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(cardUpLight, 0.4f);
    }

    public void PlayCardMoveSound()
    {
    }

    public void PlayCardMove2Sound()
    {
    }

    public void PlayBlackSmoreSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(blackSmoke, 1f);
    }

    public void PlayCardSlashSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(cardSlash, 0.25f);
    }

    public void PlayCardRezSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(cardRez, 0.8f);
    }

    public void PlayYourTurnSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(yourTurn, 0.5f);
    }

    public void PlayMenuSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(menuSound, 0.2f);
    }

    public void PlayMenuSelectSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(menuSelect, 1);
    }

    public void PlayMenuLoseSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(menuLose, 1);
    }

    public void PlayMenuClashSound()
    {
        source.pitch = Random.Range(lowPitchRange, highPitchRange);
        source.PlayOneShot(menuClash, 0.4f);
    }

    public void PlayVictory()
    {
        // The pitch is reset because the previous effect left a random value on the shared source,
        // which would otherwise shift the jingle's pitch.
        source.pitch = 1;
        source.PlayOneShot(victory, 0.3f);
    }

    public void PlayTie()
    {
        source.pitch = 1;
        source.PlayOneShot(tie, 0.37f);
    }

    public void PlayDefeat()
    {
        source.pitch = 1;
        source.PlayOneShot(defeat, 0.37f);
    }
}
