/*
 * Draws a community card face into UI images and texts, using sprite tables from
 * CardDesignerManager. One BuildCard overload reads a live CommunityCard and keeps it, so
 * ButtonAction can offer it as a revive choice. The other reads plain card values, loads artwork
 * by name and hides the button. Both fill up to three movement badges from eight per-color
 * movement values, hide unused draw icons, and compose a rich-text line of starting position and
 * community.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasCommCardDesigner : MonoBehaviour
{
    [Header("Parts")]
    public Image border;
    public Image header;
    public Image[] commDrawIcons;
    public Image[] commMoveBacks;
    public Image factionPlay;
    public Image shieldBack;
    public Image shieldBorder;
    public Image artwork;
    public Text value;
    public Text[] commMoveTexts;
    public Text startPosAndSector;
    public Text cardName;
    public Button button;
    public Text buttonText;

    /// <summary>
    /// The card last built by the first overload; ButtonAction hands it to a pending revive action.
    /// </summary>
    private CommunityCard copiedCard;

    public void BuildCard(CommunityCard communityCard, bool _buttonActive = false, string _buttonText = "Select")
    {
        copiedCard = communityCard;

        // cardColor indexes the border, shield and community tables directly, so each table needs
        // an entry for every color value used.
        border.overrideSprite = CardDesignerManager.instance.borders[(int)communityCard.properties.cardColor];

        // startingPosition is shifted to zero-based and clamped to 0..2, so a position of 0 uses
        // the first header and a position of 5 uses the third.
        header.sprite = CardDesignerManager.instance.headers[Mathf.Clamp((int)communityCard.properties.startingPosition - 1, 0, 2)];

        // Artwork comes straight from the card properties here, unlike the name-based lookup in
        // the other overload.
        artwork.sprite = communityCard.properties.artwork;

        // j counts the badges shown while i walks the eight movement slots. The background sprite
        // comes from slot i, so a badge keeps its slot's sprite whichever badge position it lands
        // in.
        int j = 0;
        for (int i = 0; i < 8; i++)
        {
            if (communityCard.properties.movements[i] != 0)
            {
                commMoveBacks[j].sprite = CardDesignerManager.instance.commMoveBacks[i];

                // The text is the sign over the magnitude, so -2 reads "-" with "2" on the next
                // line.
                string txt = string.Empty;

                if (communityCard.properties.movements[i] > 0)
                {
                    txt += "+\n";
                }
                else
                {
                    txt += "-\n";
                }

                txt += Mathf.Abs(communityCard.properties.movements[i]);

                commMoveTexts[j].text = txt;
                j++;
            }
        }

        // Badge positions past the last nonzero movement are hidden; with one nonzero movement,
        // positions 1 and 2 are hidden.
        for (; j < 3; j++)
        {
            commMoveBacks[j].gameObject.SetActive(false);
            commMoveTexts[j].gameObject.SetActive(false);
        }

        // Draw icons are hidden from communityDraws upward, so a value of 1 leaves only the first
        // of three shown.
        for (int i = 0; i < 3; i++)
        {
            if (i >= communityCard.properties.communityDraws)
            {
                commDrawIcons[i].gameObject.SetActive(false);
            }
        }

        // A card with no faction draws hides the faction icon; otherwise the icon follows the
        // clamped starting position.
        if (communityCard.properties.factionDraws == 0)
        {
            factionPlay.gameObject.SetActive(false);
        }
        else
        {
            factionPlay.sprite = CardDesignerManager.instance.factIcons[Mathf.Clamp((int)communityCard.properties.startingPosition - 1, 0, 2)];
        }

        shieldBack.sprite = CardDesignerManager.instance.shieldBacks[(int)communityCard.properties.cardColor];

        shieldBorder.sprite = CardDesignerManager.instance.shieldBorders[Mathf.Clamp((int)communityCard.properties.startingPosition - 1, 0, 2)];

        value.text = communityCard.properties.value.ToString();

        cardName.text = communityCard.properties.cardName;

        // Composes a rich-text line: the starting position label wrapped in a position color tag,
        // then the community label in a color tag chosen by cardColor.
        startPosAndSector.text = string.Empty;

        // Positions outside 1 to 3 add no opening color tag, while the label below still uses the
        // clamped index.
        switch ((int)communityCard.properties.startingPosition)
        {
            case 1:
                startPosAndSector.text += "<color=#f9bf7c>";
                break;
            case 2:
                startPosAndSector.text += "<color=#d8d8d8>";
                break;
            case 3:
                startPosAndSector.text += "<color=#fff23f>";
                break;
        }

        startPosAndSector.text += CardDesignerManager.instance.startingPosStrings[Mathf.Clamp((int)communityCard.properties.startingPosition - 1, 0, 2)];
        startPosAndSector.text += "</color>";

        switch ((int)communityCard.properties.cardColor)
        {
            case 0:
                startPosAndSector.text += "<color=#3db1ff>";
                break;

            case 1:
                startPosAndSector.text += "<color=#dddddd>";
                break;

            case 2:
                startPosAndSector.text += "<color=#b78a3c>";
                break;

            case 3:
                startPosAndSector.text += "<color=#75f738>";
                break;

            case 4:
                startPosAndSector.text += "<color=#ff0000>";
                break;

            case 5:
                startPosAndSector.text += "<color=#ff8a23>";
                break;

            case 6:
                startPosAndSector.text += "<color=#bababa>";
                break;

            case 7:
                startPosAndSector.text += "<color=#b414ff>";
                break;
        }

        startPosAndSector.text += CardDesignerManager.instance.communitiesStrings[(int)communityCard.properties.cardColor];
        startPosAndSector.text += "</color>";

        // The button shows only when requested, and its text is set only then, so a hidden button
        // keeps whatever text it had.
        button.gameObject.SetActive(_buttonActive);

        if(_buttonActive)
        {
            buttonText.text = _buttonText;
        }
    }

    /// <summary>
    /// Builds from plain card values for display only: the button is hidden and nothing is kept for
    /// ButtonAction.
    /// </summary>
    public void BuildCard(CommunityCardValues communityCard)
    {
        border.overrideSprite = CardDesignerManager.instance.borders[(int)communityCard.cardColor];

        header.sprite = CardDesignerManager.instance.headers[Mathf.Clamp((int)communityCard.startingPosition - 1, 0, 2)];

        // Artwork is found under CommCardsArt in Resources by a community prefix chosen from
        // cardColor plus the card name with spaces removed. For example, a blue card named "Old
        // Town" loads CommCardsArt/LawEnforcer_OldTown. A color not listed leaves the prefix
        // empty.
        string communityPrefix = string.Empty;

        if (communityCard.cardColor == CardColors.black)
        {
            communityPrefix = "Underground_";
        }
        else if (communityCard.cardColor == CardColors.blue)
        {
            communityPrefix = "LawEnforcer_";
        }
        else if (communityCard.cardColor == CardColors.brown)
        {
            communityPrefix = "Religion_";
        }
        else if (communityCard.cardColor == CardColors.gray)
        {
            communityPrefix = "Corporation_";
        }
        else if (communityCard.cardColor == CardColors.green)
        {
            communityPrefix = "Union_";
        }
        else if (communityCard.cardColor == CardColors.orange)
        {
            communityPrefix = "Entertainer_";
        }
        else if (communityCard.cardColor == CardColors.purple)
        {
            communityPrefix = "Activist_";
        }
        else if (communityCard.cardColor == CardColors.red)
        {
            communityPrefix = "Government_";
        }

        string newName = communityCard.cardName.Replace(" ", string.Empty);
        artwork.sprite = Resources.Load<Sprite>("CommCardsArt/" + communityPrefix + newName);

        // Packs the eight named color fields into the slot order that indexes the movement-back
        // sprite tables.
        int[] movements = new int[8];

        movements[0] = communityCard.blue;
        movements[1] = communityCard.black;
        movements[2] = communityCard.brown;
        movements[3] = communityCard.green;
        movements[4] = communityCard.red;
        movements[5] = communityCard.orange;
        movements[6] = communityCard.grey;
        movements[7] = communityCard.purple;

        int j = 0;
        for (int i = 0; i < 8; i++)
        {
            if (movements[i] != 0)
            {
                commMoveBacks[j].sprite = CardDesignerManager.instance.commMoveBacks[i];

                // Unlike the other overload, the first badge shown uses the rounded background
                // variant.
                if(j == 0)
                {
                    commMoveBacks[j].sprite = CardDesignerManager.instance.commMoveBacksRounded[i];
                }

                string txt = string.Empty;

                if (movements[i] > 0)
                {
                    txt += "+\n";
                }
                else
                {
                    txt += "-\n";
                }

                txt += Mathf.Abs(movements[i]);

                commMoveTexts[j].text = txt;
                j++;
            }
        }

        for (; j < 3; j++)
        {
            commMoveBacks[j].gameObject.SetActive(false);
            commMoveTexts[j].gameObject.SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            if (i >= communityCard.communityDraws)
            {
                commDrawIcons[i].gameObject.SetActive(false);
            }
        }

        if (communityCard.factionDraws == 0)
        {
            factionPlay.gameObject.SetActive(false);
        }
        else
        {
            factionPlay.sprite = CardDesignerManager.instance.factIcons[Mathf.Clamp((int)communityCard.startingPosition - 1, 0, 2)];
        }

        shieldBack.sprite = CardDesignerManager.instance.shieldBacks[(int)communityCard.cardColor];

        shieldBorder.sprite = CardDesignerManager.instance.shieldBorders[Mathf.Clamp((int)communityCard.startingPosition - 1, 0, 2)];

        value.text = communityCard.value.ToString();

        cardName.text = communityCard.cardName;

        startPosAndSector.text = string.Empty;

        switch ((int)communityCard.startingPosition)
        {
            case 1:
                startPosAndSector.text += "<color=#f9bf7c>";
                break;
            case 2:
                startPosAndSector.text += "<color=#d8d8d8>";
                break;
            case 3:
                startPosAndSector.text += "<color=#fff23f>";
                break;
        }

        startPosAndSector.text += CardDesignerManager.instance.startingPosStrings[Mathf.Clamp((int)communityCard.startingPosition - 1, 0, 2)];
        startPosAndSector.text += "</color>";

        switch ((int)communityCard.cardColor)
        {
            case 0:
                startPosAndSector.text += "<color=#3db1ff>";
                break;

            case 1:
                startPosAndSector.text += "<color=#dddddd>";
                break;

            case 2:
                startPosAndSector.text += "<color=#b78a3c>";
                break;

            case 3:
                startPosAndSector.text += "<color=#75f738>";
                break;

            case 4:
                startPosAndSector.text += "<color=#ff0000>";
                break;

            case 5:
                startPosAndSector.text += "<color=#ff8a23>";
                break;

            case 6:
                startPosAndSector.text += "<color=#bababa>";
                break;

            case 7:
                startPosAndSector.text += "<color=#b414ff>";
                break;
        }

        startPosAndSector.text += CardDesignerManager.instance.communitiesStrings[(int)communityCard.cardColor];
        startPosAndSector.text += "</color>";

        button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the select sound. Then, if the first pending faction card's first action is exactly a
    /// CommReviveSelect, it stores the copied card as that action's revived card; in every other
    /// case it only plays the sound.
    /// </summary>
    public void ButtonAction()
    {        
        MoWSoundManager.instance.PlayMenuSelectSound();
        if (FactionManager.instance.pendingFactionCards.Count > 0)
        {
            if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
            {
                if(FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(CommReviveSelect))
                {
                    ((CommReviveSelect)(FactionManager.instance.pendingFactionCards[0].actions[0])).revivedCard = copiedCard;
                }
            }
        }
    }
}
