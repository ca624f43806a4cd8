/*
 * Creates a new copy of a faction card and puts it at the front of its owner's faction deck. The
 * first update reads the faction from the card ID, finds the card's template and copy count in
 * FactionManager, clones the template and registers the clone for the local player or the
 * opponent. processTicks then counts down from 20, drawing a faction card for the owner at 14 and
 * removing the action at 0.
 */
using UnityEngine;

/// <summary>
/// Spawns a copy of a Faction card on a Faction deck, chosen by a provided card ID.
/// </summary>
public class SpawnFactionCardAction : MoWAction
{ 
    string cardID;
    string ownerName;
    public FactionCard spawnedCopy;

    public SpawnFactionCardAction(string _cardID, string _ownerName)
    {
        this.cardID = _cardID;
        processTicks = 20;
        this.ownerName = _ownerName;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            //Search what Faction Card it is
            int number = System.Convert.ToInt32(cardID.Substring(0, 2));

            // The first two characters of the ID are a 1-based faction number, so an ID starting
            // with 03 maps to the enum value 2.
            Factions faction = (Factions)(number - 1);

            FactionManager.FactionCardAndCopies[] fccArr = FactionManager.instance.GetCopiesArray(faction);
            FactionCard[] cardsArr = FactionManager.instance.GetCardsArray(faction);

            // If no entry matches, the first card of the faction is cloned and the copy suffix is
            // 00.
            FactionCard cardProvider = cardsArr[0];
            int cardCopies = 0;
            for (int i = 0; i < fccArr.Length; i++)
            {
                if (fccArr[i].cardID == cardID)
                {
                    cardCopies = fccArr[i].copies;
                    // The pre-increment count becomes this copy's suffix, and the stored count
                    // grows for the next copy.
                    fccArr[i].copies++;
                    cardProvider = cardsArr[i];
                    break;
                }
            }

            //Instantiate the card for the player in deck
            Vector3 targetPosition = ownerName == PlayerData.instance.localPlayer.playerName ? FactionManager.instance.deck1Position : FactionManager.instance.deck2Position;

            GameObject newCard = Object.Instantiate(cardProvider.gameObject, CardManager.instance.showPosition, Quaternion.Euler(0, 180, 0));

            spawnedCopy = newCard.GetComponent<FactionCard>();
            spawnedCopy.rend = newCard.GetComponent<SpriteRenderer>();

            // Pads to two digits: 3 copies gives -03, while 12 gives -12.
            string trueID = (cardCopies < 10) ? "0" : string.Empty;
            trueID += cardCopies;

            spawnedCopy.cardID = cardID + '-' + trueID ;
            spawnedCopy.owner = ownerName;
            spawnedCopy.currentOwner = ownerName;
            spawnedCopy.isCopy = true;

            if (ownerName == PlayerData.instance.localPlayer.playerName)
            {
                FactionManager.instance.p1factioncards.Add(spawnedCopy);
                // Index 0 places the copy at the front of P1FactionDeck; the opponent branch does
                // the same with P2FactionDeck.
                FactionManager.instance.P1FactionDeck.Insert(0, spawnedCopy);
                ParticleManager.instance.CastKillDustParticle(FactionManager.instance.hand1Position);
            }
            else
            {
                FactionManager.instance.p2factioncards.Add(spawnedCopy);
                FactionManager.instance.P2FactionDeck.Insert(0, spawnedCopy);
                ParticleManager.instance.CastKillDustParticle(FactionManager.instance.hand2Position);
            }
        }
        else
        {
            processTicks--;
            if (processTicks > 0)
            {
                switch (processTicks)
                {
                    case 14:
                        FactionManager.instance.DrawFaction(ownerName, ownerName);
                        break;
                }
            }
            else
            {
                RemoveActionFromList();
            }
        }
    }
}
