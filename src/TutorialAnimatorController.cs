/*
 * Gives a scripted tutorial a set of callbacks that drive its Animator and the on-screen values.
 * Score methods step through fixed value sequences, one step per call. Other methods pause or
 * resume the Animator, show turn banners, mark tutorials as completed and leave the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using TMPro;

public class TutorialAnimatorController : MonoBehaviour
{
    private Animator animator;
    public GameObject tapToContinue;
    public TutorialTurnAnimation turnAnimation;
    public TextMeshPro p1Score;
    public TextMeshPro p2Score;
    public TextMesh cardToDecreaseScore;
    public TextMesh cardToIncreaseScore;
    public Material redMaterial;
    public Material greenMaterial;

    /// <summary>
    /// Call counters shared by the plain and the Advanced score methods of each player.
    /// </summary>
    private int p1ScoreIncrease;
    private int p2ScoreIncrease;

    public void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Each call shows the next scripted value, 5, 7, 13, 21, then 15. The counter keeps growing
    /// past the last case, so later calls leave the text unchanged.
    /// </summary>
    public void UpdateP1Score()
    {
        switch (p1ScoreIncrease)
        {
            case 0:
                p1Score.text = "5";
                break;
            case 1:
                p1Score.text = "7";
                break;
            case 2:
                p1Score.text = "13";
                break;
            case 3:
                p1Score.text = "21";
                break;
            case 4:
                p1Score.text = "15";
                break;
        }
        p1ScoreIncrease++;
    }

    /// <summary>
    /// Only the first call has an effect. It also marks the card that lowers the score in red and
    /// sets its text to 3.
    /// </summary>
    public void UpdateP1ScoreAdvanced()
    {
        switch (p1ScoreIncrease)
        {
            case 0:
                p1Score.text = "5";
                cardToDecreaseScore.GetComponent<MeshRenderer>().material = redMaterial;
                cardToDecreaseScore.text = "3";
                break;
        }
        p1ScoreIncrease++;
    }

    /// <summary>
    /// Only the first call has an effect. It shows 19 on both the score and the card that raises
    /// it, and marks that card green.
    /// </summary>
    public void UpdateP2ScoreAdvanced()
    {
        switch (p2ScoreIncrease)
        {
            case 0:
                p2Score.text = "19";
                cardToIncreaseScore.text = "19";
                cardToIncreaseScore.GetComponent<MeshRenderer>().material = greenMaterial;
                break;
        }
        p2ScoreIncrease++;
    }

    /// <summary>
    /// Scripted sequence 1, 8, 13. Later calls do nothing but advance the counter.
    /// </summary>
    public void UpdateP2Score()
    {
        switch (p2ScoreIncrease)
        {
            case 0:
                p2Score.text = "1";
                break;
            case 1:
                p2Score.text = "8";
                break;
            case 2:
                p2Score.text = "13";
                break;
        }
        p2ScoreIncrease++;
    }

    /// <summary>
    /// goBackToMenuAfterTutorial chooses between the main menu and the tutorial selection scene.
    /// </summary>
    public void ContinueToTutorialMenu()
    {
        if (PlayerData.instance.goBackToMenuAfterTutorial == false)
            SceneManager.LoadScene("Tutorial");
        else
            SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Speed 0 freezes the Animator on its current frame until ContinueAnim sets it back to 1.
    /// </summary>
    public void PauseAnim()
    {
        animator.speed = 0;
        tapToContinue.gameObject.SetActive(true);
    }

    public void ContinueAnim()
    {
        animator.speed = 1;
        tapToContinue.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the AI's turn only when the opponent is flagged as AI.
    /// </summary>
    public void OpponentTurnAnimation()
    {
        turnAnimation.YourTurnSprt("Opponent Turn");
        
        if (PlayerData.instance.oponentPlayer.isAI)
        {
            AIPlayerNew.instance.StartTurn();
        }
    }

    public void YourTurnAnimation()
    {
        turnAnimation.YourTurnSprt("Your Turn");
    }

    public void CompleteBasicTutorial()
    {
        PlayerData.instance.hasCompletedBasicTutorial = true;
    }

    public void CompleteAdvancedTutorial()
    {
        PlayerData.instance.hasCompletedAdvancedTutorial = true;
    }
}
