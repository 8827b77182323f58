/*
 * Copies Game's coin count, total score, distance and multiplier into the HUD text meshes every
 * frame, adding a fixed unit suffix after the distance.
 */
using UnityEngine;

public class LabelsHud : MonoBehaviour {

	[SerializeField] private TextMesh TextCoins;
	[SerializeField] private TextMesh TextDistance;
	[SerializeField] private TextMesh TextMultiplier;
	[SerializeField] private TextMesh TextScore;
	[SerializeField] private TextMesh TextDebug;

	private Game _game;

	void Start () {
		_game = Game.Instance;

	}

	// Update is called once per frame
	void Update () {
		TextCoins.text = _game.getCoinsCount().ToString();
		TextScore.text = _game.getTotalScore().ToString();
		TextDistance.text = _game.getDistance().ToString() + " 米";
		TextMultiplier.text = _game.getMultiplier().ToString();
	}
}
