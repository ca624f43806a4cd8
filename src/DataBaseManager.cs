/*
 * Drives the login, register and password-recovery screens. Each button handler reads the input
 * fields by object name, switches to the loading canvas and starts a coroutine that posts to
 * NetworkManager.instance.databaseURL plus an endpoint. A reply either fills PlayerData and
 * connects to the game server, or ends in an alert through ShowAlert. GameObject.Find only finds
 * active objects, so the canvas holding the named fields must be active when a handler runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

public class DataBaseManager : MonoBehaviour {


    [Header("Canvas")]
    public GameObject canvasLogin;
    public GameObject canvasRegister;
    public GameObject canvasRecover;
    public GameObject canvasLoading;
    /// <summary>
    /// Login sets this false, Register sets it true, and a successful registration sets it false
    /// again; Recover leaves it unchanged, so recovery alerts follow the last of those calls.
    /// </summary>
    public bool OnRegister = false;

    public void CloseLoadingScreen()
    {
        canvasRegister.SetActive(false);
        canvasRecover.SetActive(false);
        canvasLoading.SetActive(false);
        canvasLogin.SetActive(true);
    }

    public void ReturnToRegister()
    {
        canvasRegister.SetActive(true);
        canvasRecover.SetActive(false);
        canvasLoading.SetActive(false);
        canvasLogin.SetActive(false);
    }

    /// <summary>
    /// Both branches show the same alert; only the callback run on dismiss differs, returning to
    /// the register canvas or to the login canvas.
    /// </summary>
    public void ShowAlert(string _title, string _description)
    {
        if(OnRegister)
        {
            MowAlertManager.CreateAlert(_title, _description, ReturnToRegister);
        }
        else
        {
            MowAlertManager.CreateAlert(_title, _description, CloseLoadingScreen);
        }
    }

    public void OpenRegister()
    {
        canvasRegister.SetActive(true);
        canvasRecover.SetActive(false);
        canvasLoading.SetActive(false);
        canvasLogin.SetActive(false);

        // These lookups run after the register canvas is activated, because Find skips inactive
        // objects.
        GameObject.Find("Password").GetComponent<InputField>().text = string.Empty;
        GameObject.Find("PasswordConfirm").GetComponent<InputField>().text = string.Empty;
        GameObject.Find("Username").GetComponent<InputField>().text = string.Empty;
        GameObject.Find("Email").GetComponent<InputField>().text = string.Empty;
    }

    public void Login()
    {
        OnRegister = false;
        // Clears any message left by an earlier attempt before a new request starts.
        GameObject.Find("ErrorMessage").GetComponent<Text>().text = string.Empty;

        MowAccount account = new MowAccount();
        account.username = GameObject.Find("Username").GetComponent<InputField>().text;
        account.password = GameObject.Find("Password").GetComponent<InputField>().text;

        // The password field is emptied before the request; the typed value stays only in account.
        GameObject.Find("Password").GetComponent<InputField>().text = string.Empty;

        canvasLogin.SetActive(false);
        canvasLoading.SetActive(true);
        StartCoroutine(_Login(account));
    }
    public void Register()
    {
        OnRegister = true;
        GameObject.Find("ErrorMessage").GetComponent<Text>().text = string.Empty;

        MowAccount account = new MowAccount();
        account.name = string.Empty;
        account.username = GameObject.Find("Username").GetComponent<InputField>().text;
        account.mail = GameObject.Find("Email").GetComponent<InputField>().text;
        account.password = GameObject.Find("Password").GetComponent<InputField>().text;
        string _passwordConfirm = GameObject.Find("PasswordConfirm").GetComponent<InputField>().text;

        GameObject.Find("Password").GetComponent<InputField>().text = string.Empty;
        GameObject.Find("PasswordConfirm").GetComponent<InputField>().text = string.Empty;


        bool _errors = false;

        // Every check runs even after one fails, so several alerts can appear together; the
        // request starts only when no check failed.
        if (_passwordConfirm != account.password)
        {
            _errors = true;
            MowAlertManager.CreateAlert("ERROR","The password does not match.");
        }

        if (account.password.Length < 4)
        {
            _errors = true;
            MowAlertManager.CreateAlert("ERROR", "The password need to have at least 4 characters.");
        }

        if (account.username.Length < 3)
        {
            _errors = true;
            MowAlertManager.CreateAlert("ERROR", "The username need to have at least 3 characters.");
        }

        // Any character that is not a letter or digit rejects the name, for example "ab_c" or "a
        // b".
        if (HasSpecialChars(account.username))
        {
            _errors = true;
            MowAlertManager.CreateAlert("ERROR", "The username has invalid characters.");
        }

        if(_errors == false)
        {
            canvasRegister.SetActive(false);
            canvasLoading.SetActive(true);

            StartCoroutine(_Register(account));
        }
    }

    /// <summary>
    /// Returns true at the first character that is not a letter or digit; an empty string gives
    /// false.
    /// </summary>
    public static bool HasSpecialChars(string stString)
    {
        return stString.Any(ch => !char.IsLetterOrDigit(ch));
    }

    public void Recover()
    {
        GameObject.Find("ErrorMessage").GetComponent<Text>().text = string.Empty;

        MowAccount account = new MowAccount();
        account.username = GameObject.Find("Username").GetComponent<InputField>().text;

        canvasRecover.SetActive(false);
        canvasLoading.SetActive(true);
        StartCoroutine(_Recover(account));
    }

    /// <summary>
    /// Only the login canvas is hidden; the other canvases keep their current state.
    /// </summary>
    public void OpenPanel(GameObject panelToOpen)
    {
        canvasLogin.SetActive(false);
        panelToOpen.SetActive(true);
    }

    public void OpenInternetProblemAlert()
    {
        ShowAlert("ERROR", "Could not connect to the server... Check your internet connection.");
    }

    public void OpenDifferentVersionAlert()
    {
        ShowAlert("ERROR", "You need to update your client!");
    }

	IEnumerator _Login(MowAccount account)
    {
        // Only this object's url is used below, where a second WWW posts the form to it.
        WWW www = new WWW(NetworkManager.instance.databaseURL+"login");

        WWWForm form = new WWWForm();
        form.AddField("username", account.username);
        form.AddField("password", account.password);

        www = new WWW(www.url, form);

        // The coroutine resumes once the request has finished.
        yield return www;

        if (www.error == null)
        {
            // Exact text match; the loading screen closes and the message is shown in ErrorMessage
            // instead of an alert.
            if(www.text == "wrong email or password")
            {
                CloseLoadingScreen();
                GameObject.Find("ErrorMessage").GetComponent<Text>().text = "Wrong email or password.";
            }
            else 
            {
                Debug.Log("WWW: " + www.text);

                if (www.text != string.Empty)
                {
                    // Drops the first and last characters of the reply, so "[{...}]" becomes
                    // "{...}", the single object CreateFromJSON reads.
                    string _trimedString = www.text.Remove(0, 1);
                    _trimedString = _trimedString.Remove(_trimedString.Length - 1, 1);

                    MowAccount _account = MowAccount.CreateFromJSON(_trimedString);

                    PlayerData.instance.localPlayer.ID = _account.id;
                    PlayerData.instance.localPlayer.playerName = _account.username;
                    PlayerData.instance.localPlayer.playerAvatar = _account.selected_avatar;
                    PlayerData.instance.localPlayer.mmr = _account.mmr;
                    PlayerData.instance.localPlayer.level = _account.level;
                    PlayerData.instance.localPlayer.experience = _account.experience;
                    PlayerData.instance.localPlayer.common_currency = _account.common_currency;
                    PlayerData.instance.localPlayer.premium_currency = _account.premium_currency;
                    PlayerData.instance.localPlayer.packages = _account.packages;

                    // Comma-separated list, for example "3,7,12" gives three entries.
                    PlayerData.instance.localPlayer.first_deck = _account.first_deck.Split(',');
                    // A new list on each login, so decks from an earlier account do not carry
                    // over.
                    PlayerData.instance.localPlayer.unlocked_decks = new System.Collections.Generic.List<string>();

                    // Splitting an empty string would give one empty entry, so that case leaves
                    // the list empty.
                    if (_account.unlocked_decks != string.Empty)
                    {
                        string[] _unlockedDecks = _account.unlocked_decks.Split(',');

                        for (int i = 0; i < _unlockedDecks.Length; i++)
                        {
                            PlayerData.instance.localPlayer.unlocked_decks.Add(_unlockedDecks[i]);
                        }
                    }

                    // Only the value 1 marks the tutorial as completed; any other value gives
                    // false.
                    if(_account.basic_tutorial_completed == 1)
                    {
                        PlayerData.instance.hasCompletedBasicTutorial = true;
                    }
                    else
                    {
                        PlayerData.instance.hasCompletedBasicTutorial = false;
                    }

                    if (_account.advanced_tutorial_completed == 1)
                    {
                        PlayerData.instance.hasCompletedAdvancedTutorial = true;
                    }
                    else
                    {
                        PlayerData.instance.hasCompletedAdvancedTutorial = false;
                    }

                    // PlayerData is filled before the connection starts.
                    NetworkManager.instance.ConnectToServer();


                    // Stores the username in PlayerPrefs, removes the Password key and writes both
                    // changes to disk.
                    PlayerPrefs.SetString("Username", account.username);
                    PlayerPrefs.DeleteKey("Password");
                    PlayerPrefs.Save();
                }
                else
                {
                    // An empty reply is handled the same way as a failed connection.
                    OpenInternetProblemAlert();
                }
            }
        }
        else
        {
            OpenInternetProblemAlert();
        }
    }

    IEnumerator _Register(MowAccount account)
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL+"register");

        string data = JsonUtility.ToJson(account);

        WWWForm form = new WWWForm();
        form.AddField("name", account.name);
        form.AddField("username", account.username);
        form.AddField("mail", account.mail);
        form.AddField("password", account.password);

        www = new WWW(www.url, form);

        yield return www;
        if (www.error == null)
        {
            // The phrase "for key 'email'" or "for key 'username'" in the reply chooses the alert;
            // other duplicate replies show no alert.
            if (www.text.Contains("Duplicate entry"))
            {
                if (www.text.Contains("for key 'email'"))
                {
                    ShowAlert("ERROR", "That email is already in use.");
                }
                else if (www.text.Contains("for key 'username'"))
                {
                    ShowAlert("ERROR", "That username is already in use.");
                }
            }
            else 
            {
                Debug.Log(www.text);

                // Case-sensitive check for "error" anywhere in the reply.
                if (www.text.Contains("error"))
                {
                    // Everything after the second colon is joined back together and its last
                    // character dropped: "a:b:c:d}" splits into four parts, becomes "c:d}", then
                    // "c:d".
                    string[] localMessage = www.text.Split(':');
                    if (localMessage.Length > 2)
                    {
                        for (int i = 3; i < localMessage.Length; i++)
                        {
                            localMessage[2] += ":" + localMessage[i];
                        }
                    }
                    localMessage[2] = localMessage[2].Substring(0, localMessage[2].Length - 1);

                    ShowAlert("ERROR", localMessage[2]);
                }
                else
                {
                    // Reset before the alert, so dismissing it goes to the login canvas rather
                    // than back to register.
                    OnRegister = false;
                    ShowAlert(string.Empty, "Account Created!");
                }
            }
        }
        else
        {
            OpenInternetProblemAlert();
            Debug.Log("WWW Error: " + www.error);
        }
    }

    IEnumerator _Recover(MowAccount account)
    {
        // The username is appended to the URL path as typed.
        WWW www = new WWW(NetworkManager.instance.databaseURL + "forgotpasswordweb/" + account.username);
        www = new WWW(www.url);
        yield return www;

        if (www.error == null)
        {

            Debug.Log("WWW Ok!: " + www.text);

            // Exact match on the reply; any other successful reply is shown as the email-sent
            // message.
            if (www.text == "The user entered does not exist.")
            {
                ShowAlert("ERROR", "The user entered does not exist.");
            }
            else
            {
                ShowAlert(string.Empty, "Check your email to recover your password.");
            }



        }
        else
        {
            OpenInternetProblemAlert();
            Debug.Log("WWW Error: " + www.error);
        }
    }
}
