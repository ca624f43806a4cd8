/*
 * Development login shortcut for the Login scene. Holding Left Shift and pressing N, J, 1 or 2
 * fills the username and password fields with one of four fixed accounts, then calls
 * dbManager.Login. It works once per component lifetime, because canDoFastLogin is cleared before
 * logging in and never set back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MP;
using TMPro;
using UnityEngine.EventSystems;
using Photon.Pun;
using Stores;
using UnityEngine.Purchasing;

public class NetworkDebugger : MonoBehaviour
{
    public DataBaseManager dbManager;

    bool canDoFastLogin = true;

    // Update is called once per frame
    void Update()
    {
        // Shift must be held (GetKey), while the letter or digit must be pressed in this frame
        // (GetKeyDown).
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Login") && canDoFastLogin && Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.N))
            {
                // Clearing the flag first keeps a repeated key press during the login from
                // starting a second one.
                canDoFastLogin = false;

                // GameObject.Find only returns active objects, so both input fields must be active
                // and named exactly Username and Password.
                GameObject.Find("Username").GetComponent<InputField>().text = "DebugUserA";
                GameObject.Find("Password").GetComponent<InputField>().text = "<DEBUG_USER_A_PASSWORD>";

                dbManager.Login();
            }
            else if (Input.GetKeyDown(KeyCode.J))
            {
                canDoFastLogin = false;

                GameObject.Find("Username").GetComponent<InputField>().text = "DebugUserB";
                GameObject.Find("Password").GetComponent<InputField>().text = "<DEBUG_USER_B_PASSWORD>";

                dbManager.Login();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                canDoFastLogin = false;

                GameObject.Find("Username").GetComponent<InputField>().text = "TestUser1";
                GameObject.Find("Password").GetComponent<InputField>().text = "<TEST_USER1_PASSWORD>";

                dbManager.Login();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                canDoFastLogin = false;

                GameObject.Find("Username").GetComponent<InputField>().text = "TestUser2";
                GameObject.Find("Password").GetComponent<InputField>().text = "<TEST_USER2_PASSWORD>";

                dbManager.Login();
            }
        }
    }
}
