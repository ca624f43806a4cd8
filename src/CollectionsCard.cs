using UnityEngine;
using UnityEngine.UI;

// A card of the collection view (child 0 of the collection card prefab, with an Image): pressed, it is shown big with its lore.
public class CollectionsCard : MonoBehaviour
{
    public string cardID;
    public bool unlocked;
    public Rarities rarity;
    public GameObject myGameObject;

    public void ShowHighLight()
    {
        GameObject.Find("DeckCollection").GetComponent<DeckCollection>().ShowHighLightCollection(GetComponent<Image>(), transform.position, this);
    }
}
