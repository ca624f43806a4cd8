/*
 * Keeps a single persistent settings object across scenes. It owns the music and sound-effect mute
 * toggles, the settings panel and the per-scene button layout. Mute states are read from
 * PlayerPrefs on the first Awake, written back on every toggle, and reapplied to every object
 * tagged Music or SFX whenever a scene loads, so newly loaded audio sources pick up the current
 * state. Each scene load also attaches a light haptic to the buttons found and shows or hides the
 * surrender and log-out buttons by scene index.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public GameObject surrenderButton;

    public GameObject logOutButton;

    public GameObject muteMusicButton;

    public GameObject muteSfxButton;

    [Header("Music")]
    public static bool musicMuted;

    public Text textMusic;

    [Header("SFX")]
    public static bool sfxMuted;

    public Text textSfx;

    public void Awake()
    {
        // The first instance survives scene loads. Any later copy that a scene brings destroys
        // itself, so the static fields and button references stay tied to one object.
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            // A missing key reads as 0, so a first run starts with both music and sound effects
            // unmuted.
            musicMuted = PlayerPrefs.GetInt("MusicMuted") == 0 ? false : true;
            sfxMuted = PlayerPrefs.GetInt("SfxMuted") == 0 ? false : true;

            UpdateMusic();
            UpdateSfx();

            // Applies the build-index-0 layout and audio state right away, as for a fresh load of
            // the first scene.
            OnLevelWasLoaded(0);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Vibration()
    {
        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }

    void OnLevelWasLoaded(int level)
    {
        MMVibrationManager.Vibrate();

        // Update Audio
        UpdateMusic();
        UpdateSfx();

        // Update Vibration
        Button[] buttons = FindObjectsOfType(typeof(Button)) as Button[];

        // FindObjectsOfType returns only active buttons, so buttons activated later in the scene
        // get no haptic listener.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.AddListener(Vibration);
        }

        // Indexes other than 0, 1 and 4 leave the four buttons as they were in the previous scene.
        if (level == 0)
        {
            FriendListManager.instance.DeleteAllFriendPanels();
            surrenderButton.SetActive(false);
            logOutButton.SetActive(false);
            muteMusicButton.SetActive(true);
            muteSfxButton.SetActive(true);
        }
        else if(level == 1)
        {
            surrenderButton.SetActive(false);
            logOutButton.SetActive(true);
            muteMusicButton.SetActive(true);
            muteSfxButton.SetActive(true);
        }
        else if (level == 4)
        {
            surrenderButton.SetActive(true);
            logOutButton.SetActive(true);
            muteMusicButton.SetActive(true);
            muteSfxButton.SetActive(true);
        }
    }

    public void MusicButton()
    {
        musicMuted = !musicMuted;
        PlayerPrefs.SetInt("MusicMuted", musicMuted == true ? 1 : 0);
        UpdateMusic();
    }

    public void SfxButton()
    {
        sfxMuted = !sfxMuted;
        PlayerPrefs.SetInt("SfxMuted", sfxMuted == true ? 1 : 0);
        UpdateSfx();
    }

    public void UpdateMusic()
    {
        if (!musicMuted)
        {
            // Comparing first avoids reassigning the same label on every scene load.
            if(textMusic.text != "Mute Music")
            {
                textMusic.text = "Mute Music";
            }

            GameObject[] musics = GameObject.FindGameObjectsWithTag("Music");

            for (int i = 0; i < musics.Length; i++)
            {
                // Each object tagged Music must carry an AudioSource, otherwise this line throws.
                musics[i].GetComponent<AudioSource>().mute = false;
            }

            // Mirrors the mute state into PlayerData so other code can read it.
            PlayerData.instance.musicMute = false;

            textMusic.color = new Color(1, 1, 1, 1);
        }
        else
        {
            if (textMusic.text != "Unmute Music")
            {
                textMusic.text = "Unmute Music";
            }

            GameObject[] musics = GameObject.FindGameObjectsWithTag("Music");

            for (int i = 0; i < musics.Length; i++)
            {
                musics[i].GetComponent<AudioSource>().mute = true;
            }

            PlayerData.instance.musicMute = true;

            // The label is tinted red while music is muted and white otherwise.
            textMusic.color = new Color(1, 0.2f, 0.2f, 1);
        }
    }

    public void UpdateSfx()
    {
        if (!sfxMuted)
        {
            if(textSfx.text != "Mute SFX")
            {
                textSfx.text = "Mute SFX";
            }

            GameObject[] sfxs = GameObject.FindGameObjectsWithTag("SFX");

            for (int i = 0; i < sfxs.Length; i++)
            {
                sfxs[i].GetComponent<AudioSource>().mute = false;
            }

            PlayerData.instance.sfxMute = false;

            textSfx.color = new Color(1, 1, 1, 1);
        }
        else
        {
            if (textSfx.text != "Unmute SFX")
            {
                textSfx.text = "Unmute SFX";
            }

            GameObject[] sfxs = GameObject.FindGameObjectsWithTag("SFX");

            for (int i = 0; i < sfxs.Length; i++)
            {
                sfxs[i].GetComponent<AudioSource>().mute = true;
            }
            PlayerData.instance.sfxMute = true;

            textSfx.color = new Color(1, 0.2f, 0.2f, 1);
        }
    }

    public void Surrender()
    {
        // Both network actions close the panel once they have been requested.
        NetworkManager.instance.Surrender();

        ClosePanel();
    }

    public void OpenPanel()
    {
        // Relies on child order: child 1 is the scaling panel, moved to point 1 to open and point
        // 0 to close, and child 0 is the fading backdrop.
        transform.GetChild(1).GetComponent<ObjectScaling>().MoveToPoint(1);
        transform.GetChild(0).GetComponent<AlphaFade>().TurnOnAlpha();
    }

    public void ClosePanel()
    {
        transform.GetChild(1).GetComponent<ObjectScaling>().MoveToPoint(0);
        transform.GetChild(0).GetComponent<AlphaFade>().TurnOffAlpha();
    }

    public void LogOut()
    {
        NetworkManager.instance.LogOut();

        ClosePanel();
    }

    void Update()
    {
        
    }
}
