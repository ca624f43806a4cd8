/*
 * Abstract base for menus that holds only a public isOpen flag.
 */
using UnityEngine;

public abstract class MoWGenericMenu : MonoBehaviour
{
    public bool isOpen;
}
