/// <summary>
/// Open/close cycle of a menu, plus loading and unloading states.
/// </summary>
public enum MenuStates
{
    closed,
    opening,
    open,
    closing,
    loading,
    unloading
}
