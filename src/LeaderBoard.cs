/*
 * Keeps a scene-persistent component that reports scores, truncated to whole numbers, to the
 * platform leaderboard and opens its UI.
 */
using UnityEngine;

public class LeaderBoard : MonoBehaviour {

	private void Awake(){
		DontDestroyOnLoad (this.gameObject);
	}

	void Initialize(){
	}

	public void reportScore(float pScore){
		Social.ReportScore((long)pScore, Common.IDLeaderBoardScore, success => {});
	}

	public void showLeaderBoardScore(){
		Social.ShowLeaderboardUI();
	}
}
