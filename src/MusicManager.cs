/*
 * Drives the ambient and music AudioSources on MoWSoundManager through three states checked each
 * FixedUpdate. lowAmbient keeps the ambient track playing. highAmbient starts the second ambient
 * track and fades the first out. music fades both ambients out, starts the music, plays any queued
 * end-game clip once, and lowers the music under that clip. StartHighAmbient changes state only
 * from lowAmbient, while StartEndMusic switches to music from any state.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    MusicManagerStates state;
    bool playEndGameSound;

    private void Awake()
    {
        instance = this;
    }

    private void FixedUpdate()
    {
        switch (state)
        {
            case MusicManagerStates.lowAmbient:

                if (!MoWSoundManager.instance.AmbientSource.isPlaying)
                    MoWSoundManager.instance.AmbientSource.Play();

                break;
            case MusicManagerStates.highAmbient:

                if (!MoWSoundManager.instance.HighAmbientSource.isPlaying)
                    MoWSoundManager.instance.HighAmbientSource.Play();

                if (MoWSoundManager.instance.AmbientSource.volume > 0.005f)
                {
                    // A Lerp toward 0 with t = 0.01 removes 1% of the volume per fixed step.
                    // Starting from 1.0, it takes about 528 steps (roughly 10.6 s at 50 steps per
                    // second) to fall below 0.005.
                    MoWSoundManager.instance.AmbientSource.volume = Mathf.Lerp(MoWSoundManager.instance.AmbientSource.volume, 0, 0.01f);
                }
                else
                {
                    if (MoWSoundManager.instance.AmbientSource.isPlaying)
                        MoWSoundManager.instance.AmbientSource.Stop();
                }
                break;
            case MusicManagerStates.music:

                if (MoWSoundManager.instance.AmbientSource.volume > 0.005f)
                {
                    MoWSoundManager.instance.AmbientSource.volume = Mathf.Lerp(MoWSoundManager.instance.AmbientSource.volume, 0, 0.01f);
                }
                else
                {
                    if (MoWSoundManager.instance.AmbientSource.isPlaying)
                        MoWSoundManager.instance.AmbientSource.Stop();
                }

                if (MoWSoundManager.instance.HighAmbientSource.volume > 0.005f)
                {
                    MoWSoundManager.instance.HighAmbientSource.volume = Mathf.Lerp(MoWSoundManager.instance.HighAmbientSource.volume, 0, 0.01f);
                }
                else
                {
                    if (MoWSoundManager.instance.HighAmbientSource.isPlaying)
                        MoWSoundManager.instance.HighAmbientSource.Stop();
                }

                // The music is started on one step, and a queued end-game clip is handled only on
                // later steps while the music is playing.
                if (!MoWSoundManager.instance.MusicSource.isPlaying)
                {
                    MoWSoundManager.instance.MusicSource.Play();
                }
                else
                {
                    if (playEndGameSound)
                    {
                        // The flag is cleared before Play so the clip starts only once.
                        playEndGameSound = false;
                        MoWSoundManager.instance.EndGameSource.Play();
                    }
                    else
                    {
                        if (MoWSoundManager.instance.EndGameSource.isPlaying)
                            MoWSoundManager.instance.MusicSource.volume = Mathf.Lerp(MoWSoundManager.instance.MusicSource.volume, 0.02f, 0.15f);
                        else
                        {
                            // The music eases back toward 0.15 only when EndGameSource's own
                            // volume is below 0.14.
                            if (MoWSoundManager.instance.EndGameSource.volume < 0.14f)
                            {
                                MoWSoundManager.instance.MusicSource.volume = Mathf.Lerp(MoWSoundManager.instance.MusicSource.volume, 0.15f, 0.15f);
                            }
                        }
                    }
                }
                break;
        }
    }

    public void StartHighAmbient()
    {
        if(state == MusicManagerStates.lowAmbient)
            state = MusicManagerStates.highAmbient;
    }

    public void StartEndMusic()
    {
        state = MusicManagerStates.music;
    }

    public void PlayVictory()
    {
        // Each Play method only sets the clip and the flag; the clip sounds once the state is
        // music and the music track is playing.
        MoWSoundManager.instance.EndGameSource.clip = MoWSoundManager.instance.victory;
        playEndGameSound = true;
    }

    public void PlayDefeat()
    {
        MoWSoundManager.instance.EndGameSource.clip = MoWSoundManager.instance.defeat;
        playEndGameSound = true;
    }

    public void PlayTie()
    {
        MoWSoundManager.instance.EndGameSource.clip = MoWSoundManager.instance.tie;
        playEndGameSound = true;
    }
}
