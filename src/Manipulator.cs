/*
 * Moves a lasting-effect card between rows in five steps, counted down by stuffLeft. The steps
 * are: pick a row holding an effect, remove that effect, request a spawn by its ID for the current
 * owner, pick a target row from the spawned card's allowed rows, and place it there. rowsSelected
 * (picked rows in order), cardKilled (the removed ID) and LECselected (the action's spawnedCopy)
 * carry data between steps. Each step queues nothing when its input from an earlier step is
 * missing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Manipulator : FactionCard
{
    List<int> rowsSelected;
    int stuffLeft = 5;
    /// <summary>
    /// An empty string means no effect was removed, which makes the spawn step skip itself.
    /// </summary>
    string cardKilled = string.Empty;
    LastingEffectCard LECselected;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {

            inProcess = true;
            CardManager.instance.DisableAllCardParticles();

            rowsSelected = new List<int>();

        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(SelectRow))
            {
                SelectRow action = (SelectRow)actions[0];

                // pickedRow stays -1 until a row is chosen, and only then is the row recorded and
                // the selection finished.
                if (action.pickedRow != -1)
                {
                    rowsSelected.Add(action.pickedRow);
                    action.FinishSelection();
                }

            }
            else if (actions[0].GetType() == typeof(SpawnFactionCardAction))
            {
                SpawnFactionCardAction action = (SpawnFactionCardAction)actions[0];

                // The spawned card is read only on the tick where the spawn action is in process
                // at processTicks 5.
                if (action.inProcess && action.processTicks == 5)
                {
                    LECselected = (LastingEffectCard)action.spawnedCopy;
                }

            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            if (stuffLeft > 0)
            {
                switch (stuffLeft)
                {
                    case 5:
                        List<int> numbersToPut = new List<int>();

                        // Indices 0 to 3 of rowEffectsCards stand for rows 1, 2, 4 and 5, and only
                        // rows that hold an effect are offered.
                        if (FactionManager.instance.rowEffectsCards[0] != null)
                        {
                            numbersToPut.Add(1);
                        }
                        if (FactionManager.instance.rowEffectsCards[1] != null)
                        {
                            numbersToPut.Add(2);
                        }
                        if (FactionManager.instance.rowEffectsCards[2] != null)
                        {
                            numbersToPut.Add(4);
                        }
                        if (FactionManager.instance.rowEffectsCards[3] != null)
                        {
                            numbersToPut.Add(5);
                        }

                        int[] positions = numbersToPut.ToArray();
                        actions.Add(new SelectRow(positions));

                        break;

                    case 4:

                        if (rowsSelected.Count > 0)
                        {
                            int index = -1;
                            // This is the reverse of the mapping used in step 5. For example,
                            // picked row 4 gives index 2.
                            switch (rowsSelected[0])
                            {
                                case 1:
                                    index = 0;
                                    break;
                                case 2:
                                    index = 1;
                                    break;
                                case 4:
                                    index = 2;
                                    break;
                                case 5:
                                    index = 3;
                                    break;
                            }
                            if (FactionManager.instance.rowEffectsCards[index] != null)
                            {
                                LastingEffectCard lecToKill = FactionManager.instance.rowEffectsCards[index];
                                cardKilled = lecToKill.cardID;
                                actions.Add(new RemoveLECRequest(cardKilled, lecToKill.owner));
                            }
                        }



                        break;

                    case 3:
                        if (cardKilled != string.Empty)
                        {
                            actions.Add(new SpawnFactionCardRequest(cardKilled, currentOwner));
                        }

                        break;

                    case 2:

                        if (LECselected != null)
                        {
                            // The target rows come from the spawned card itself, not from the rows
                            // that hold effects.
                            int[] positions1 = LECselected.GetPossibleRows();
                            actions.Add(new SelectRow(positions1));
                        }



                        break;

                    case 1:

                        // rowsSelected[1] is the target row picked in step 2. The placement
                        // request goes onto GameManager's pendingActions, so it is not ticked by
                        // this card.
                        if (rowsSelected.Count >= 2 && LECselected != null)
                        {
                            LECselected.CustomStart();
                            LECselected.CheckPossibleRows();
                            ParticleManager.instance.clearAreaParticles();

                            GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(LECselected.cardID, rowsSelected[1], false));
                        }
                        break;

                }

                // stuffLeft drops after each case whether or not that case queued anything.
                stuffLeft--;
            }
            else
            {
                ParticleManager.instance.clearAreaParticles();
                FinishAllCardActions();
            }
        }
    }
}
