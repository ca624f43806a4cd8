/*
 * Inherits all of NextActions' easing and removal behaviour and adds nothing of its own.
 */
using UnityEngine;

public class NextDraw : NextActions
{
}
