// Index into the four lasting-effect slots (rowEffectsCards, rowAvailable), as BlackMirror.cs and Bladestorm.cs use them.
public enum RowIndicators
{
    indirectPositiveUp = 0,
    indirectPositiveDown = 1,
    indirectNegativeUp = 2,
    indirectNegativeDown = 3
}
