/// <summary>
/// Three states, low ambient, high ambient and music, numbered 0, 1 and 2.
/// </summary>
public enum MusicManagerStates
{
    lowAmbient,
    highAmbient,
    music
}
