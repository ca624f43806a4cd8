/*
 * Loads the TutorialBasic scene asynchronously; with no load mode given it replaces the current
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToTutorial : MonoBehaviour {

    public void LoadTutorial()
    {
        SceneManager.LoadSceneAsync("TutorialBasic");
    }
}
