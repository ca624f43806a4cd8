/*
 * Plays a short sprite banner announcing whose turn it is, then hides its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTurnAnimation : MonoBehaviour
{
    //// SPRITES
    [Header("Other Stuff")]

    public Sprite[] yourTurnSpr;
    public Image yourTurnImg;
    /// <summary>
    /// Counts fixed steps since YourTurnSprt. Its value at each multiple of yourTurnAnimationFrames
    /// chooses the sprite.
    /// </summary>
    int yourTurnCounter;
    bool enableYourTurnSprite;
    public Text YourTurnText;

    /// <summary>
    /// Steps per sprite change. With 3, sprites 1 to 5 appear at steps 3 to 15, hold until step 90,
    /// step back down at 90 to 99, and the banner closes at 102.
    /// </summary>
    int yourTurnAnimationFrames = 3;

    void FixedUpdate()
    {

        if (enableYourTurnSprite)
        {
            yourTurnCounter++;
            // Needs at least six sprites. The text is shown from step 6 to step 96.
            if (yourTurnCounter == yourTurnAnimationFrames)
            {
                yourTurnImg.sprite = yourTurnSpr[1];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 2)
            {
                yourTurnImg.sprite = yourTurnSpr[2];
                YourTurnText.enabled = true;
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 3)
            {
                yourTurnImg.sprite = yourTurnSpr[3];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 4)
            {
                yourTurnImg.sprite = yourTurnSpr[4];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 5)
            {
                yourTurnImg.sprite = yourTurnSpr[5];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 30)
            {
                yourTurnImg.sprite = yourTurnSpr[4];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 31)
            {
                yourTurnImg.sprite = yourTurnSpr[3];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 32)
            {
                yourTurnImg.sprite = yourTurnSpr[2];
                YourTurnText.enabled = false;
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 33)
            {
                yourTurnImg.sprite = yourTurnSpr[1];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames* 34)
            {
                enableYourTurnSprite = false;
                yourTurnImg.sprite = yourTurnSpr[0];
                yourTurnImg.enabled = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Restarts the banner from step 0 even if one is already playing.
    /// </summary>
    public void YourTurnSprt(string text)
    {
        gameObject.SetActive(true);
        if (MoWSoundManager.instance != null)
        {
            MoWSoundManager.instance.PlayYourTurnSound();
        }
        yourTurnCounter = 0;
        enableYourTurnSprite = true;
        YourTurnText.text = text;
        yourTurnImg.sprite = yourTurnSpr[0];

        // The font shrinks for longer text. "Your Turn" (9 chars) gets 43 and "Opponent Turn" (13)
        // gets 35. Text of 25 or more characters keeps the previous size.
        if (text.Length < 12)
            YourTurnText.fontSize = 43;
        else if (text.Length < 17)
            YourTurnText.fontSize = 35;
        else if (text.Length < 25)
            YourTurnText.fontSize = 25;

        yourTurnImg.enabled = true;
    }
}
