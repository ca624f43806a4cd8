/*
 * Makes a sprite act as a hoverable button for choosing turn order: hovering enlarges it and
 * shifts it along z, and clicking reports the choice to GameManager. The instance with isEnemy set
 * registers as razor and the other as alpha. Each one lowers the other's sorting order while it is
 * hovered, so the hovered sprite draws on top. Hover and click are ignored while any menu is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectTurnOrder : MonoBehaviour
{
    public bool isEnemy;

    float initialSize;
    public float growth;
    Vector3 smallSize;
    Vector3 bigSize;
    public float growthSpeed;

    bool mouseOver = false;
    float initialZ;

    [HideInInspector]
    public SpriteRenderer rend;

    public static SelectTurnOrder alpha;
    public static SelectTurnOrder razor;

    void Start()
    {
        if(isEnemy)
        {
            razor = this;
        }
        else
        {
            alpha = this;
        }

        rend = GetComponent<SpriteRenderer>();

        // Only the x scale is read, so the sprite is treated as uniformly scaled.
        initialSize = this.transform.localScale.x;
        initialZ = this.transform.localPosition.z;

        smallSize = new Vector3(initialSize, initialSize, initialSize);
        bigSize = new Vector3(initialSize + growth, initialSize + growth, initialSize + growth);
    }

    void Update()
    {
        // This runs every frame. While the sprite is hovered, this pull toward smallSize and
        // OnMouseOver's pull toward bigSize both act, and the scale settles roughly midway between
        // them, slightly toward bigSize.
        this.transform.localScale = Vector3.Lerp(this.transform.localScale, smallSize, growthSpeed * Time.deltaTime);

        if (mouseOver)
        {
            if(isEnemy)
            {
                alpha.rend.sortingOrder = -1;
            }
            else
            {
                razor.rend.sortingOrder = -1;
            }
        }
        else
        {
            if(isEnemy)
            {
                alpha.rend.sortingOrder = 0;
            }
            else
            {
                razor.rend.sortingOrder = 0;
            }
        }
    }

    void OnMouseOver()
    {
        if(!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            mouseOver = true;
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, bigSize, growthSpeed * Time.deltaTime);

            // The z shift is relative to the start value and is undone in OnMouseExit.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, initialZ - 10);
        }
    }

    void OnMouseExit()
    {
        mouseOver = false;
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, initialZ);
    }

    void OnMouseUpAsButton()
    {
        if(!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            // isEnemy tells GameManager which of the two sprites was picked.
            GameManager.instance.PickTurnOrder(isEnemy);
        }
    }
}
