/*
 * Button that clears the shared menuOpen flag and loads the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainMenuButtonCard : MoWButton
{
    public override void ButtonPressed()
    {
        // The static flag outlives the scene load, so it is cleared first, since while set it
        // makes other scripts ignore clicks.
        MoWButton.menuOpen = false;
        SceneManager.LoadScene("MainMenu");
    }
}
