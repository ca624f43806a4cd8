/*
 * Tab navigation for the UI. On Tab release, the selected object's name is looked up in navObjects
 * and the selection moves to the first matching entry's nextObject. Start stores
 * EventSystem.current in the static system that other scripts read, and clears the selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixNavigation : MonoBehaviour {

    public static EventSystem system;
    public NavigationObject[] navObjects;

	void Start ()
    {
        system = EventSystem.current;
        system.SetSelectedGameObject(null);
	}
	
	void Update ()
    {
	
        if(Input.GetKeyUp(KeyCode.Tab))
        {
            for (int i = 0; i < navObjects.Length; i++)
            {
                if(system.currentSelectedGameObject != null && navObjects[i].objectName == system.currentSelectedGameObject.name)
                {
                    system.SetSelectedGameObject(navObjects[i].nextObject, new BaseEventData(system));
                    break;
                }
            }
        }

    }

    [System.Serializable]
    public class NavigationObject
    {
        /// <summary>
        /// Compared with the selected GameObject's name, not with an object reference.
        /// </summary>
        public string objectName;
        public GameObject nextObject;
    }
}
