/*
 * Each frame, writes the number of cards left in a faction deck to the attached TextMeshPro label:
 * P1's deck when self is true, otherwise P2's.
 */
using TMPro;
using UnityEngine;

public class FactionDeckCount : MonoBehaviour
{
    private TextMeshProUGUI tm;

    public bool self=true;

    void Start()
    {
        tm = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        if (self)
        {
            tm.text = FactionManager.instance.P1FactionDeck.Count.ToString();
        }
        else {
            tm.text = FactionManager.instance.P2FactionDeck.Count.ToString();
        }
    }
}
