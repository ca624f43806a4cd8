using System;

// Marker for inspector lists that keep their order (no behaviour outside the editor).
[AttributeUsage(AttributeTargets.Field)]
public class NotReorderable : Attribute
{
}
