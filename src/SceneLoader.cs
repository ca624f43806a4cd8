using UnityEngine;
using UnityEngine.SceneManagement;

// Loads the scene whose build index is set in scene (4 the match, 2 the tutorial).
public class SceneLoader : MonoBehaviour
{
    public static SceneLoader instance;

    public int scene;

    void Awake()
    {
        instance = this;
    }

    public void ChangeScene()
    {
        SceneManager.LoadScene(scene);
    }
}
