/*
 * Keeps one persistent instance that queues text notifications and plays achievement banners.
 * FixedUpdate only handles the head of the messages list. On first sight it shows that message's
 * text and sets state 1, which slides the panel up and holds it for 80 physics steps once it is in
 * place. State 2 then slides the panel down and removes the message, so the next one starts.
 * CreateMessage appends to the queue, and RemoveCurrentNotification sends the head straight to the
 * slide-out. Achievements run separately in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{

    public static NotificationManager instance;
    public RectTransform notificationPanel;
    public Text notificationText;
    public List<MoWMessage> messages;
    private int counter;

    [Header("Achievements")]

    public RectTransform achievementPanel;
    public Text achievementName;
    public Text achieveMentDescription;
    public Image achievementIcon;

    /// <summary>
    /// A second instance, such as one loaded with a later scene, destroys itself so that the first
    /// one and its queue survive.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            messages = new List<MoWMessage>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void RemoveCurrentNotification()
    {
        if(messages.Count > 0)
        {
            messages[0].state = 2;
        }
    }

    void FixedUpdate()
    {

        if(messages.Count > 0)
        {
            if(messages[0].once == false)
            {
                messages[0].once = true;
                notificationText.text = messages[0].messageString;
                messages[0].state = 1;
            }


            if(messages[0].state == 1)
            {
                // The lerp factor is a fixed 0.2 per physics step, so the y 15.8 check fires as
                // the panel nears 17.7 rather than waiting for it to arrive exactly.
                notificationPanel.anchoredPosition3D = Vector3.Lerp(notificationPanel.anchoredPosition3D, new Vector3(-318.4f, 17.7f, 0), 0.2f);
                if(notificationPanel.anchoredPosition3D.y >= 15.8f)
                {
                    counter ++;
                    if(counter >= 80)
                    {
                        messages[0].state = 2;
                    }
                }
            }
            else if (messages[0].state == 2)
            {
                notificationPanel.anchoredPosition3D = Vector3.Lerp(notificationPanel.anchoredPosition3D, new Vector3(-318.4f, -17.7f, 0), 0.2f);
                if(notificationPanel.anchoredPosition3D.y <= -16.6f)
                {
                    // counter is reset only here, so the next message gets a full 80-step hold.
                    messages.Remove(messages[0]);
                    counter = 0;
                }

            }


        }


    }

    public void CreateMessage(string _message)
    {
        messages.Add(new MoWMessage(_message));
    }

    public void ShowAchievementUnlocked(string _name ,string _description, Sprite _icon)
    {
        StartCoroutine(ShowAchievementUnlockedIE(_name, _description, _icon));
    }

    public IEnumerator ShowAchievementUnlockedIE(string _name ,string _description,Sprite _icon)
    {

        achievementName.text = _name;
        achieveMentDescription.text = _description;
        achievementIcon.sprite = _icon;

        // With duration 0.2 the banner moves from y 34 to -25 over about 0.2 seconds. It is then
        // pinned to -25, because the lerp on the last frame stops short of 1.
        var elapsedTime = 0.0f;
        var duration = 0.2f;


        while (elapsedTime < duration)
        {
            var yPos = Mathf.Lerp(34f, -25f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            achievementPanel.anchoredPosition3D = new Vector3(0, yPos, 0);
            yield return new WaitForEndOfFrame();
        }
        achievementPanel.anchoredPosition3D = new Vector3(0, -25f, 0);

        // The banner stays shown for 3 seconds before sliding back to 34.
        yield return new WaitForSeconds(3f);



        elapsedTime = 0.0f;

        while (elapsedTime < duration)
        {
            var yPos = Mathf.Lerp(-25f, 34f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            achievementPanel.anchoredPosition3D = new Vector3(0, yPos, 0);
            yield return new WaitForEndOfFrame();
        }
        achievementPanel.anchoredPosition3D = new Vector3(0, 34f, 0);
    }
}

public class MoWMessage
{
    public string messageString;
    public bool once;
    public int state;

    public MoWMessage(string _messageString)
    {
        messageString = _messageString;
    }
}
