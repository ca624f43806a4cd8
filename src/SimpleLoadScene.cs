/*
 * Shows a fade-to-black prefab loaded from Resources, waits one second of scaled time, then loads
 * the scene named in the inspector. The tutorial entry point sets a PlayerData flag first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleLoadScene : MonoBehaviour
{
    public string sceneToLoadName;

    public void LoadScene()
    {
        StartCoroutine(LoadSceneIE());
    }

    public void LoadSceneTutorial()
    {
        PlayerData.instance.goBackToMenuAfterTutorial = true;
        StartCoroutine(LoadSceneIE());
    }

    IEnumerator LoadSceneIE()
    {
        GameObject loading = Instantiate(Resources.Load<GameObject>("AlertFadeToBlack"));

        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(sceneToLoadName);
    }
}
