/*
 * Instantiates the prefab loaded from a Resources folder at the path held in AlertToInstantiate.
 */
using UnityEngine;

public class InstantiateAlert : MonoBehaviour {

    public string AlertToInstantiate;

    public void GenerateAlert()
    {
        Instantiate(Resources.Load<GameObject>(AlertToInstantiate));
    }
}
