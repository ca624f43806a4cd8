/*
 * Serializable account record whose fields match the JSON read by CreateFromJSON, plus JsonHelper
 * for arrays. JsonUtility reads and writes only objects at the top level, so JsonHelper wraps each
 * array in an object with a single array field.
 */
using UnityEngine;

[System.Serializable]
public class MowAccount
{
    /// <summary>
    /// Field names are the JSON keys; JsonUtility fills fields by name and leaves absent keys at
    /// their defaults.
    /// </summary>
    public int id;
    public string username;
    public string mail;
    public string password;
    public string name;
    public string start_date;
    public int mmr;
    public int level;
    public int experience;
    public int common_currency;
    public int premium_currency;
    public int packages;
    public int selected_avatar;
    public int basic_tutorial_completed;
    public int advanced_tutorial_completed;
    public string first_deck;
    public string unlocked_decks;

    public static MowAccount CreateFromJSON(string data)
    {
        return JsonUtility.FromJson<MowAccount>(data);
    }
}

public class JsonHelper
{
    public static T[] getJsonArray<T>(string json)
    {
        // Wraps a bare array, so "[1,2]" becomes { "array": [1,2]} before parsing.
        string newJson = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    /// <summary>
    /// Expects JSON that is already an object with an "array" key, as ToJson produces.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.array;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.array = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.array = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
