/// <summary>
/// Four-step fill cycle: empty, loading, full, then unloading.
/// </summary>
public enum FillerStates
{
    empty,
    loading,
    full,
    unloading
}
