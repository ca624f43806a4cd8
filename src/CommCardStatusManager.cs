/*
 * Keeps the list of statuses applied to one community card and turns it, every frame, into the
 * card's displayed value, color and lock flag. ModifyCardValue and UpdateStatus both first move
 * statuses from LastingEffectCard sources to the end, so those apply after all the others.
 * ModifyCardValue folds the value statuses over startingValue and colors the number. UpdateStatus
 * counts frozen and protected statuses and picks the color. Kill and RemoveValueChangeLECStatus
 * strip statuses and recompute, and GetNoLECValue works out the value without the last lasting
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommCardStatusManager : MonoBehaviour
{
	public CommunityCard communityCard;

	public List<CommCardStatus> statusList;

	public bool frozen;
	public bool allyProtected;
    /// <summary>
    /// The rounded-up result of modifiedValueF, which is written to the card's value.
    /// </summary>
    public int modifiedValue;
    public float modifiedValueF;

    void Awake ()
    {
		communityCard = GetComponent<CommunityCard>();
		statusList = new List<CommCardStatus>();
	}

	void Update ()
    {
        ModifyCardValue();
        UpdateStatus();

        if (statusList.Count > 0)
        {
            var line = "StatusList " + communityCard.properties.cardName + ": ";
            foreach (var item in statusList)
            {
                line += item.GetType() + " // ";
            }
        }
    }

    /// <summary>
    /// Stable partition: statuses whose fatherCard is a LastingEffectCard subclass keep their
    /// relative order but move behind all the others. Entries with a null fatherCard stay in place.
    /// </summary>
    void MoveLastingEffectsLast ()
    {
        var tmpList = new List<CommCardStatus>();

        foreach (var item in statusList)
        {
            if(item.fatherCard != null && item.fatherCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                tmpList.Add(item);
        }

        foreach (var item in tmpList)
        {
            statusList.Remove(item);
        }

        foreach (var item in tmpList)
        {
            statusList.Add(item);
        }
    }

    public void UpdateStatus ()
    {
        MoveLastingEffectsLast();

        int frozenCounter = 0;
        int protectedCounter = 0;

        // With no ColorChangeStatus the card returns to its starting color; otherwise the last one
        // in list order wins.
        CardColors foundColor = communityCard.properties.startingCardColor;

        foreach (var status in statusList)
        {
            if (status.GetType() == typeof(FrozenStatus))
            {
                frozenCounter++;
            }
            else if (status.GetType() == typeof(ProtectedStatus))
            {
                protectedCounter++;
            }
            else if (status.GetType() == typeof(ColorChangeStatus))
            {
                var colorStatus = (ColorChangeStatus)status;

                foundColor = colorStatus.newCardColor;
            }
        }

        // UpdateCardColor is called only when the color actually changes, not every frame.
        if(foundColor != communityCard.properties.cardColor)
        {
            communityCard.properties.cardColor = foundColor;
            communityCard.designer.UpdateCardColor();
        }


        if (frozenCounter > 0)
        {
            frozen = true;
        }
        else
            frozen = false;

        if (protectedCounter > 0)
        {
            allyProtected = true;
        }
        else
            allyProtected = false;

        bool islocked = false;

        // A frozen or protected card is locked, and so is any card sitting in the faction or enemy
        // row, whatever its statuses.
        if (frozen || allyProtected || CardManager.instance.cardsOnBoard[(int)StartingPosition.faction].Contains(gameObject) || CardManager.instance.cardsOnBoard[(int)StartingPosition.enemy].Contains(gameObject))
        {
            islocked = true;
        }

        if(islocked)
            communityCard.properties.isLocked = true;
        else
            communityCard.properties.isLocked = false;
    }

	/// <summary>
	/// Removes every FrozenStatus and every status that came from a lasting effect card. Every
	/// non-frozen entry must have its fatherCard set, because it is read here.
	/// </summary>
	public void Kill ()
    {
		var killList = new List<CommCardStatus>();

		foreach (CommCardStatus item in statusList)
        {
            if(item.GetType() == typeof(FrozenStatus))
            {
                killList.Add(item);
            }
            else if (item.fatherCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
            {
                killList.Add(item);
            }
		}

		
		foreach (var item in killList)
        {
			statusList.Remove(item);
		}

		ModifyCardValue();
		UpdateStatus();
	}

	/// <summary>
	/// Only value statuses from lasting effect cards are removed; color and flag statuses remain,
	/// and only the value is recomputed.
	/// </summary>
	public void RemoveValueChangeLECStatus ()
    {
		var killList = new List<CommCardStatus>();

		foreach (CommCardStatus item in statusList)
        {
            if(item.GetType().IsSubclassOf(typeof(ValueChangeStatus)) && item.fatherCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
            {
                killList.Add(item);
            }
		}

		foreach (var item in killList)
        {
			statusList.Remove(item);
		}

		ModifyCardValue();
	}

    public void ModifyCardValue()
    {
        MoveLastingEffectsLast();

        // Statuses apply in list order. With startingValue 4, AddToValue 2 then MultiplyValue 1.5
        // gives 9, and a later ChangeValue 3 resets it to 3. CeilToInt rounds up, so 2.5 becomes 3
        // and -2.5 becomes -2.
        modifiedValueF = communityCard.properties.startingValue;

        if(statusList.Count != 0)
        {
            foreach (CommCardStatus item in statusList)
            {
                if (item.GetType() == typeof(ChangeValueStatus))
                {
                    modifiedValueF = ((ChangeValueStatus)item).ApplyStatus();
                }
                if (item.GetType() == typeof(AddToValueStatus))
                {
                    modifiedValueF = ((AddToValueStatus)item).ApplyStatus(modifiedValueF);
                }
                if (item.GetType() == typeof(MultiplyValueStatus))
                {
                    modifiedValueF = ((MultiplyValueStatus)item).ApplyStatus(modifiedValueF);
                }
            }

        }
        modifiedValue = Mathf.CeilToInt(modifiedValueF);

        communityCard.properties.value = modifiedValue;
        communityCard.designer.value.text = communityCard.properties.value.ToString();
        // The chosen material marks the value as raised, lowered or unchanged compared with
        // startingValue.
        if (communityCard.properties.value > communityCard.properties.startingValue)
        {
            communityCard.designer.value.GetComponent<MeshRenderer>().materials = FactionManager.instance.plusValueMat;
        }
        else if (communityCard.properties.value < communityCard.properties.startingValue)
        {
            communityCard.designer.value.GetComponent<MeshRenderer>().materials = FactionManager.instance.minusValueMat;
        }
        else if (communityCard.properties.value == communityCard.properties.startingValue)
        {
            communityCard.designer.value.GetComponent<MeshRenderer>().materials = FactionManager.instance.defaultValueMat;
        }
    }

    /// <summary>
    /// Only the final status is inspected, and the list must not be empty. An add is undone by
    /// subtracting its number truncated to int. A multiply is undone by integer division, so a
    /// value of 8 with number 2 gives 4, while a number below 1 truncates to 0 and the division
    /// throws.
    /// </summary>
    public int GetNoLECValue ()
    {
        var BaseValue = communityCard.properties.value;

        var status = statusList[statusList.Count - 1];

        if (status.fatherCard.GetType().IsSubclassOf(typeof(LastingEffectCard)) && status.GetType().IsSubclassOf(typeof(ValueChangeStatus)))
        {
            var convStatus = (ValueChangeStatus)status;

            if (convStatus.GetType() == typeof(AddToValueStatus))
            {
                BaseValue -= (int)convStatus.number;
            }
            else if (convStatus.GetType() == typeof(MultiplyValueStatus))
            {
                BaseValue /= (int)convStatus.number;
            }
            else if (convStatus.GetType() == typeof(ChangeValueStatus))
            {
                // A replaced value cannot be undone by arithmetic, so the status is taken out, the
                // value is recomputed and read, then the status is put back at the end. The value
                // is recomputed again to restore the card.
                statusList.Remove(convStatus);
                ModifyCardValue();
                BaseValue = communityCard.properties.value;
                statusList.Add(convStatus);
                ModifyCardValue();
            }
        }

        return BaseValue;
    }
}
