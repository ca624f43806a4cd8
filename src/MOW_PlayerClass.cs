/*
 * Persistent player object that counts itself among objects tagged Player, starts the match scene
 * with eight rounds once a second player exists, and forwards card-display calls to CardManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MOW_PlayerClass : MonoBehaviour
{
    public string playerName;
    public Image playerLogo;
    public int index;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // index is 0 for the first tagged player and 1 for the second, counting this object; only
        // the second one triggers the scene change.
        index = GameObject.FindGameObjectsWithTag("Player").Length - 1;

        if (index == 1)
        {
            PlayerData.instance.roundSelected = 8;

            SceneLoader.instance.ChangeScene();
        }

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void ShowCard(GameObject _card)
    {
        CardManager.instance.ShowCard(_card);
    }
    public void ShowRowCard(CommunityCard _card, FactionCard _factionCard)
    {
        CardManager.instance.ShowRowCard(_card, _factionCard);
    }
    public void ShowRowCard(FactionCard _card)
    {
        CardManager.instance.ShowRowCard(_card);
    }

}
