/*
 * Static factory for popup alerts. Each method instantiates a prefab loaded by name from
 * Resources, then fills in its texts and optional callback through the MowDefaultAlert or
 * MowTutorialFactionConfirmAlert component on it. Each prefab must carry the component its method
 * asks for, since the result of GetComponent is used without a check. Start runs only after these
 * calls return, so the texts are in place before an alert animates in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MowAlertManager : MonoBehaviour
{

    public static void CreateAlert(string _title, string _description)
    {
        GameObject alert = Instantiate(Resources.Load<GameObject>("Alert"));
        alert.GetComponent<MowDefaultAlert>().SetTexts(_title, _description);
    }

    public static void CreateAlert(string _title, string _description, MowCallback callBack)
    {
        GameObject alert = Instantiate(Resources.Load<GameObject>("Alert"));
        // SetCallBack and SetTexts only store values, so their order does not matter.
        alert.GetComponent<MowDefaultAlert>().SetCallBack(callBack);
        alert.GetComponent<MowDefaultAlert>().SetTexts(_title, _description);
    }

    public static void CreateConfirmationAlert(string _title, string _description, MowCallback confirmationCallBack)
    {
        GameObject alert = Instantiate(Resources.Load<GameObject>("AlertConfirmation"));
        alert.GetComponent<MowDefaultAlert>().SetCallBack(confirmationCallBack);
        alert.GetComponent<MowDefaultAlert>().SetTexts(_title, _description);
    }

    public static void CreateStoryAlert(string _title, string _description, int _index)
    {
        GameObject alert = Instantiate(Resources.Load<GameObject>("AlertStory"));
        alert.GetComponent<MowDefaultAlert>().SetTexts(_title, _description);
        // The index chooses the image through GenericChangeIamge.
        alert.GetComponent<GenericChangeIamge>().ChangeImage(_index);
    }

    public static void CreateTutorialReward(int _index)
    {
        GameObject alert = Instantiate(Resources.Load<GameObject>("AlertTutorialReward"));
        // Indices 0 to 3 select one of four faction titles. Any other index leaves the prefab's
        // own texts but is still passed to ChangeImage.
        if(_index == 0)
        {
            alert.GetComponent<MowDefaultAlert>().SetTexts("WELCOME ALPHAGUARD RECRUIT", "Congratulations, welcome to the Master Of Wills Universe. Here are supplies to get you started on your journey");
        }
        else if (_index == 1)
        {
            alert.GetComponent<MowDefaultAlert>().SetTexts("WELCOME RAZORCORP RECRUIT", "Congratulations, welcome to the Master Of Wills Universe. Here are supplies to get you started on your journey");
        }
        else if (_index == 2)
        {
            alert.GetComponent<MowDefaultAlert>().SetTexts("WELCOME SHADOWCELL RECRUIT", "Congratulations, welcome to the Master Of Wills Universe. Here are supplies to get you started on your journey");
        }
        else if (_index == 3)
        {
            alert.GetComponent<MowDefaultAlert>().SetTexts("WELCOME DAWNLIGHT RECRUIT", "Congratulations, welcome to the Master Of Wills Universe. Here are supplies to get you started on your journey");
        }

        alert.GetComponent<GenericChangeIamge>().ChangeImage(_index);
    }

    public static void CreateAlertTutorialConfirmation(string _title, List<string> _cardsId, MowCallback confirmationCallBack)
    {
        // The card id list goes to MowTutorialFactionConfirmAlert rather than MowDefaultAlert.
        GameObject alert = Instantiate(Resources.Load<GameObject>("AlertTutorialFactionConfirmation"));
        alert.GetComponent<MowTutorialFactionConfirmAlert>().SetCallBack(confirmationCallBack);
        alert.GetComponent<MowTutorialFactionConfirmAlert>().SetTexts(_title, _cardsId);
    }

    public static void CreateStartingDeckBuyConfirmation(string _title, List<string> _cardsId, MowCallback confirmationCallBack)
    {
        // Same flow as the tutorial confirmation, with a different prefab.
        GameObject alert = Instantiate(Resources.Load<GameObject>("AlertStartingDeckBuy"));
        alert.GetComponent<MowTutorialFactionConfirmAlert>().SetCallBack(confirmationCallBack);
        alert.GetComponent<MowTutorialFactionConfirmAlert>().SetTexts(_title, _cardsId);
    }
}
