using UnityEngine;
using UnityEngine.UI;

// A card slot of FactionCardScrollView.
public class CanvasFactionCard : MonoBehaviour
{
    public GameObject button;
    public Text buttonText;
    public Image visibleSprite;
    public Image sprite;
}
