/*
 * Runs an action each update: the first pass reads its origin and takes game-manager actions
 * straight out of the pending list, while faction-card and round-effect actions stay in process
 * until FinishPick is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class GMAction : MoWAction {

	private bool finishedPick;

	public GMAction() {

	}

	public void FinishPick() {
		finishedPick = true;
	}

	public override void CustomUpdate () {
		if(!inProcess) {
			AssignOrigin();
			if(origin == ActionOrigins.gameManager) {
				GameManager.instance.pendingActions.Remove(this);
			}
			else if(origin == ActionOrigins.factionCard) {
				inProcess = true;
			}
			else if(origin == ActionOrigins.roundEffect) {
				inProcess = true;
			}
		}
		else {
			// Only FinishPick sets this flag, so until it is called the action stays in process.
			if(finishedPick) {
				RemoveActionFromList();
			}
		}
	}
}
