// The board rows of the four lasting-effect slots.
public enum SpecialCardAreas
{
    indirectPositiveUp = 1,
    indirectPositiveDown = 2,
    indirectNegativeUp = 4,
    indirectNegativeDown = 5
}
