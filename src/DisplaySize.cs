/// <summary>
/// Size and placement presets for a card display, including drag and animation states.
/// </summary>
public enum DisplaySize
{
    normal,
    big,
    bigRight,
    show,
    showTop,
    showBot,
    highlight,
    smallCommRow,
    smallFactRow,
    smallSlow,
    droppedInRow,
    iaDrag,
    upAnim,
    downAnim,
    drag
}
