/*
 * Lets a UI button on a card call the CommunityCard on this object or a parent.
 */
using UnityEngine;

public class GenericCardButton : MonoBehaviour
{
    private CommunityCard parentScript;
    
    private void Awake()
    {
        // GetComponentInParent also checks this object itself before its parents.
        parentScript = GetComponentInParent<CommunityCard>();
    }

    public void GenericButtonPressed()
    {
        parentScript.OnGenericButtonPressed();
    }

    private void OnMouseUpAsButton()
    {
    }
}
