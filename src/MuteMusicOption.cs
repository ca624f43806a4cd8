/*
 * Button that mutes or unmutes two assigned music AudioSources and stores the choice in
 * PlayerData.instance.musicMute. ButtonPressed only flips a local flag, and Update applies it.
 * Update uses the label text as a record of what has been applied, so the sources and PlayerData
 * are written only when the flag changes. UpdateMusicSound performs the same step for callers that
 * need it applied at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MuteMusicOption : MoWButton
{
    bool muted;
    public Text textMusic;
    public AudioSource audio1;
    public AudioSource audio2;

    public void Awake()
    {
        // Read in Awake, so PlayerData.instance must already be set when this object wakes.
        muted = PlayerData.instance.musicMute;
    }

    public override void ButtonPressed()
    {
        muted = !muted;
    }

    private void Update()
    {
        if (!muted)
        {
            // If the label already reads Mute Music, the unmuted state counts as applied and the
            // sources are left as they are.
            if (textMusic.text != "Mute Music")
            {
                textMusic.text = "Mute Music";

                audio1.mute = false;
                audio2.mute = false;

                PlayerData.instance.musicMute = false;
                textMusic.color = new Color(1f, 1f, 1f, 1);
            }
        }
        else
        {
            if (textMusic.text != "Unmute Music")
            {
                textMusic.text = "Unmute Music";
                audio1.mute = true;
                audio2.mute = true;

                PlayerData.instance.musicMute = true;
                // A red tint marks the muted state.
                textMusic.color = new Color(1f, .2f, .2f, 1);
            }
        }
    }

    public void UpdateMusicSound()
    {
        if (!muted)
        {
            if (textMusic.text != "Mute Music")
            {
                textMusic.text = "Mute Music";

                audio1.mute = false;
                audio2.mute = false;

                PlayerData.instance.musicMute = false;
                textMusic.color = new Color(1f, 1f, 1f, 1);
            }
        }
        else
        {
            if (textMusic.text != "Unmute Music")
            {
                textMusic.text = "Unmute Music";
                audio1.mute = true;
                audio2.mute = true;

                PlayerData.instance.musicMute = true;
                textMusic.color = new Color(1f, .2f, .2f, 1);
            }
        }
    }
}
