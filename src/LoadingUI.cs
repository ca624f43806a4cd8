/*
 * Loading overlay that shows a message with ui active and hides it again, kept as a single
 * instance across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingUI : MonoBehaviour {

    public static LoadingUI instance;
    public Text textMessage;
    public GameObject ui;
	
	public void Awake ()
    {
        // The first instance is kept across scene loads; any later copy destroys itself in Awake.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void OpenLoadingUI(string _message)
    {
        textMessage.text = _message;
        ui.SetActive(true);
    }

    public void CloseLoadingUI()
    {
        ui.SetActive(false);
    }
}
