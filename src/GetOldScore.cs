/*
 * Sums every score value in an App42 Game response and stores the total as
 * BackendManager.oldScore; failures are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.game;

public class GetOldScore : App42CallBack {

	public void OnSuccess(object response) {
		double oldScore = 0;
		Game game = (Game)response;

		// An empty list leaves the total at 0.
		List<Game.Score> scoreList = game.GetScoreList().ToList();

		foreach(Game.Score score in scoreList) {
			oldScore += score.value;
		}
		Debug.Log(oldScore);
		GameObject.FindGameObjectWithTag ("BackendManager").GetComponent<BackendManager>().oldScore = oldScore;
	}

	public void OnException(Exception e) {
		App42Log.Console("Exception : " + e);
	}
}
