/*
 * Button that mutes or unmutes MoWSoundManager.instance.source and stores the choice in
 * PlayerData.instance.sfxMute. ButtonPressed flips a local flag. Update, or UpdateSfxSound when
 * called directly, applies the flag, using the label text to tell whether it is already in effect.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class MuteSfxOption : MoWButton
{
    bool muted;
    public Text textMusic;

    public void Start()
    {
        // The stored setting is read in Start; until then muted is false.
        muted = PlayerData.instance.sfxMute;
    }

    public override void ButtonPressed()
    {
        muted = !muted;
    }

    private void Update()
    {
        if (!muted)
        {
            // A label that already matches counts as applied, so the source and PlayerData are
            // written only when the state changes.
            if (textMusic.text != "Mute SFX")
            {
                textMusic.text = "Mute SFX";

                MoWSoundManager.instance.source.mute = false;

                PlayerData.instance.sfxMute = false;
                textMusic.color = new Color(1f, 1f, 1f, 1);
            }
        }
        else
        {
            if (textMusic.text != "Unmute SFX")
            {
                textMusic.text = "Unmute SFX";
                // Only this one shared effects source is muted.
                MoWSoundManager.instance.source.mute = true;

                PlayerData.instance.sfxMute = true;
                textMusic.color = new Color(1f, .2f, .2f, 1);
            }
        }
    }

    public void UpdateSfxSound()
    {
        if (!muted)
        {
            if (textMusic.text != "Mute SFX")
            {
                textMusic.text = "Mute SFX";

                MoWSoundManager.instance.source.mute = false;

                PlayerData.instance.sfxMute = false;
                textMusic.color = new Color(1f, 1f, 1f, 1);
            }
        }
        else
        {
            if (textMusic.text != "Unmute SFX")
            {
                textMusic.text = "Unmute SFX";
                MoWSoundManager.instance.source.mute = true;

                PlayerData.instance.sfxMute = true;
                textMusic.color = new Color(1f, .2f, .2f, 1);
            }
        }
    }
}
