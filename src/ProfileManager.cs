/*
 * Requests a player's profile from the backend, parses it into a MowProfile and passes it to every
 * GetDataToUI on this object or below it; a request error is only logged, and nothing is updated.
 */
using System.Collections;
using UnityEngine;

// Shows a player's profile (MowProfile from the backend) in the GetDataToUI fields under this object.
public class ProfileManager : MonoBehaviour
{
    public void LoadProfile(string playerName)
    {
        StartCoroutine(LoadProfileIE(playerName));
    }

    public IEnumerator LoadProfileIE(string playerName)
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL + "profile/" + playerName);
        yield return www;

        if (www.error == null)
        {
            // Drops the first and last character, so a reply such as [{...}] becomes the bare
            // object {...} that JsonUtility parses.
            string json = www.text.Remove(0, 1);
            json = json.Remove(json.Length - 1, 1);

            MowProfile profile = JsonUtility.FromJson<MowProfile>(json);

            foreach (GetDataToUI data in GetComponentsInChildren<GetDataToUI>())
            {
                data.UpdateProfile(profile);
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }
}
