/*
 * Animates the _Level and _GrayScale properties of its Image's material. TurnOn fades _Level from
 * 1 to 0 and TurnOff from 0 to 1, each over 1/speed seconds. When the fade ends, Update calls
 * DeckCollection.FinishCreatingOrDisolveAnim once. The JumpTo methods set the end value at once
 * without that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighLightCollectionUnlocker : MonoBehaviour {
    public float speed = 5;

    private Material material;
    private DeckCollection deckCollection;
    private float startTime;
    private float distCovered;
    private float fracJourney;
    private bool isOn;
    private bool active;



	// Use this for initialization
	void Start ()
    {
        material = GetComponent<Image>().material;
        // Needs an active object named DeckCollection when Start runs.
        deckCollection = GameObject.Find("DeckCollection").GetComponent<DeckCollection>();
    }
	
	// Update is called once per frame
	void Update () {

        // Time since startTime scaled by speed: with speed 5, fracJourney reaches 1 after 0.2
        // seconds and stays clamped there.
        distCovered = (Time.time - startTime) * speed;
        fracJourney = Mathf.Clamp01(distCovered);

        if(fracJourney != 1)
        {
            if(isOn)
            {
                material.SetFloat("_Level",1 - fracJourney);
            }
            else
            {
                material.SetFloat("_Level", fracJourney);
            }
        }
        else if(active && fracJourney == 1)
        {
            // Clearing active means the callback runs once per TurnOn or TurnOff.
            active = false;
            deckCollection.FinishCreatingOrDisolveAnim();
        }
    }

    public void TurnOnGrayScale()
    {
        material.SetFloat("_GrayScale", 1);
    }

    public void TurnOffGrayScale()
    {
        material.SetFloat("_GrayScale", 0);
    }

    public void TurnOn()
    {
        startTime = Time.time;
        isOn = true;
        active = true;
    }

    public void TurnOff()
    {
        startTime = Time.time;
        isOn = false;
        active = true;
    }

    public void JumpToFullOn()
    {
        isOn = true;
        // A start time far in the past makes fracJourney 1 on the next Update, so no fade plays.
        startTime = -999;
        material.SetFloat("_Level", 0);
        active = false;
    }

    public void JumpToFullOff()
    {
        isOn = false;
        startTime = -999;
        material.SetFloat("_Level", 1);
        active = false;
    }
}
