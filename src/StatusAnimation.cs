/*
 * Plays a sprite flipbook on a card while a status is active, and plays it backwards when the
 * status ends. Each fixed step reads allyProtected or frozen from the parent card's status
 * manager, chosen by animationType; other types never count as active. While the status is active
 * the frames advance to the last one and hold there. While it is inactive they step back to -1,
 * which shows no sprite, so toggling the status midway reverses from the current frame.
 */
using UnityEngine;

public class StatusAnimation : MonoBehaviour
{
    SpriteRenderer rend;
    CommunityCard communityCard;

    public Sprite[] animationFrames;
    public StatusAnimationTypes animationType;

    /// <summary>
    /// A value of -1 means no frame is shown; 0 to Length-1 index animationFrames.
    /// </summary>
    int currentFrame = -1;
    /// <summary>
    /// The number of fixed steps to wait between frame changes. The counter counts down to 0 and
    /// then changes frame, so 4 gives one change every 5 steps, which is 0.1 s at the default 0.02
    /// s fixed step.
    /// </summary>
    public int initialTimer = 4;
    int changeFrameTimer;

    bool playedAlliesSound;

    GameObject particles;

    void Awake()
    {
        // The component must sit directly under a CommunityCard.
        communityCard = transform.parent.GetComponent<CommunityCard>();
        rend = GetComponent<SpriteRenderer>();
        rend.sprite = null;
        if (this.transform.childCount > 0)
        {
            particles = this.transform.GetChild(0).gameObject;
        }
        else
        {
            particles = null;
        }
        changeFrameTimer = initialTimer;
    }

    void FixedUpdate()
    {
        bool statusOn = false;

        if(animationType == StatusAnimationTypes.Ally)
        {
            statusOn = communityCard.statusManager.allyProtected;
        }
        else if (animationType == StatusAnimationTypes.Freeze)
        {
            statusOn = communityCard.statusManager.frozen;
        }

        if (statusOn)
        {

            if (particles != null)
            {
                // Particles are hidden while the card is shown big.
                if (communityCard.DisplSize != DisplaySize.big)
                {
                    particles.SetActive(true);
                }
                else
                {
                    particles.SetActive(false);
                }
            }

            // The flag is set once and never cleared, so this component plays the allies sound
            // only on the first activation.
            if (!playedAlliesSound && animationType == StatusAnimationTypes.Ally)
            {
                playedAlliesSound = true;
                MoWSoundManager.instance.PlayCardAlliesSound();
            }

            // Frames stop advancing at the last one, which then stays on screen while the status
            // holds. An empty frame array keeps the frame at -1 and shows no sprite.
            if (currentFrame < animationFrames.Length-1)
            {
                if (changeFrameTimer == 0)
                {
                    currentFrame++;
                    changeFrameTimer = initialTimer;
                }
                else
                {
                    changeFrameTimer--;
                }
            }

            if(currentFrame == -1)
            {
                rend.sprite = null;
            }
            else if (currentFrame < animationFrames.Length)
            {
                rend.sprite = animationFrames[currentFrame];
            }

        }
        else
        {
            if (particles != null)
            {
                    particles.SetActive(false);
            }

            if (currentFrame > -1)
            {
                if (changeFrameTimer == 0)
                {
                    currentFrame--;
                    changeFrameTimer = initialTimer;
                }
                else
                {
                    changeFrameTimer--;
                }
            }
            if (currentFrame == -1)
            {
                rend.sprite = null;
            }
            else if (currentFrame < animationFrames.Length)
            {
                rend.sprite = animationFrames[currentFrame];
            }
        }
    }
}
