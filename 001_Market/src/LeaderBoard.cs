using UnityEngine;

public class LeaderBoard : MonoBehaviour {

	private void Awake(){
		DontDestroyOnLoad (this.gameObject);
	}

	void Initialize(){
	}

	public void reportScore(float pScore){
	}

	public void showLeaderBoardScore(){
	}
}
