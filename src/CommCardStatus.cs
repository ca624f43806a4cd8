/*
 * Defines the status effects a community card can carry, each recording in fatherCard the faction
 * card that applied it. Three value statuses share a number: ChangeValueStatus replaces the value,
 * AddToValueStatus adds to it and MultiplyValueStatus multiplies it. The other statuses carry
 * flags or a color that the status manager reads. Duplicate builds a new status with the same
 * fatherCard reference and the same data.
 */
using UnityEngine;

public abstract class CommCardStatus
{
    public FactionCard fatherCard;

    public abstract CommCardStatus Duplicate();
    /// <summary>
    /// The debug text is the runtime type name; ColorChangeStatus appends a new line, then --- and
    /// the color.
    /// </summary>
    public virtual string GetDebugLines()
    {
        return this.GetType().ToString();
    }
}

public abstract class ValueChangeStatus : CommCardStatus
{
    public float number;
}

public class ChangeValueStatus : ValueChangeStatus
{
    public ChangeValueStatus (FactionCard _fatherCard, float _number)
    {
        fatherCard = _fatherCard;
        number = _number;
    }

    /// <summary>
    /// Ignores the running value: the result is number alone, so any status applied before it stops
    /// mattering.
    /// </summary>
    public float ApplyStatus()
    {
        return number;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new ChangeValueStatus(fatherCard, number);
        return dupe;
    }
}

public class MultiplyValueStatus : ValueChangeStatus
{
    public MultiplyValueStatus(FactionCard _fatherCard, float _number)
    {
        fatherCard = _fatherCard;
        number = _number;
    }

    /// <summary>
    /// For example, a previous value of 4 and a number of 1.5 give 6.
    /// </summary>
    public float ApplyStatus(float previousValue)
    {
        return previousValue * number;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new MultiplyValueStatus(fatherCard, number);
        return dupe;
    }
}

public class AddToValueStatus : ValueChangeStatus
{
    public AddToValueStatus(FactionCard _fatherCard, float _number)
    {
        fatherCard = _fatherCard;
        number = _number;
    }

    /// <summary>
    /// For example, a previous value of 4 and a number of -2 give 2.
    /// </summary>
    public float ApplyStatus(float previousValue)
    {
        return previousValue + number;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new AddToValueStatus(fatherCard, number);
        return dupe;
    }
}

/// <summary>
/// Carries no data of its own; the manager only counts its presence.
/// </summary>
public class FrozenStatus : CommCardStatus
{
    public FrozenStatus(FactionCard _fatherCard)
    {
        fatherCard = _fatherCard;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new FrozenStatus(fatherCard);
        return dupe;
    }
}

public class ProtectedStatus : CommCardStatus
{
    public ProtectedStatus(FactionCard _fatherCard)
    {
        fatherCard = _fatherCard;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new ProtectedStatus(fatherCard);
        return dupe;
    }
}

public class ColorChangeStatus : CommCardStatus
{
    /// <summary>
    /// When a card has several color statuses, the one last in the manager's ordered list sets the
    /// color.
    /// </summary>
    public CardColors newCardColor;

    public ColorChangeStatus(FactionCard _fatherCard, CardColors _newCardColor)
    {
        newCardColor = _newCardColor;
        fatherCard = _fatherCard;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new ColorChangeStatus(fatherCard, newCardColor);
        return dupe;
    }

    public override string GetDebugLines()
    {
        var str = this.GetType().ToString() + System.Environment.NewLine + "---" + newCardColor.ToString();
        return str;
    }
}

public class AlreadyDidLECEffectStatus : CommCardStatus
{
    public AlreadyDidLECEffectStatus(FactionCard _fatherCard)
    {
        fatherCard = _fatherCard;
    }

    public override CommCardStatus Duplicate()
    {
        var dupe = new AlreadyDidLECEffectStatus(fatherCard);
        return dupe;
    }
}
