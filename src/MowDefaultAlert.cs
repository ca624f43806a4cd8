/*
 * Controls one popup. Start scales the alert in and fades the backdrop on, and Close reverses both
 * and can run the stored callback. When ObjectScaling reports that the alert has reached point 0,
 * the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MowDefaultAlert : MonoBehaviour
{
    public ObjectScaling alert;
    public AlphaFade black;

    public Text title;
    public Text description;

    MowCallback callBack;

    private void OnEnable()
    {
        // Removing with a new delegate in OnDisable works because delegate equality compares the
        // target and the method.
        alert.OnFinalPosition += new ObjectScaling.FinalPosition(FinalPosition);
    }

    private void OnDisable()
    {
        alert.OnFinalPosition -= new ObjectScaling.FinalPosition(FinalPosition);
    }

    public void Start()
    {
        alert.MoveToPoint(1);
        black.TurnOnAlpha();
    }

    public void SetTexts(string _title, string _description)
    {
        title.text = _title;
        description.text = _description;
    }

    public void SetCallBack(MowCallback _callBack)
    {
        callBack = _callBack;
    }

    public void Close(bool usingCallBack)
    {
        alert.MoveToPoint(0);
        black.TurnOffAlpha();

        // The callback runs at once, before the closing animation ends; passing false dismisses
        // the popup without running it.
        if(callBack != null && usingCallBack)
            callBack();
    }

    public void FinalPosition(int position)
    {
        // Reaching point 1 on opening is ignored; only the return to point 0 after Close destroys
        // the object.
        if (position == 0)
        {
            Destroy(gameObject);
        }       
    }
}
