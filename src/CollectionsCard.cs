using UnityEngine;

// A card of the collection view (child 0 of the collection card prefab, with an Image).
public class CollectionsCard : MonoBehaviour
{
    public string cardID;
    public bool unlocked;
    public Rarities rarity;
    public GameObject myGameObject;
}
