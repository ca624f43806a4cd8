/// <summary>
/// Parameterless delegate with no return value, used as a callback.
/// </summary>
public delegate void MowCallback();
