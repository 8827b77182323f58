/*
 * Holds serialized references to the tutorial HUD's coin, distance, multiplier and debug text
 * meshes, with no per-frame behaviour.
 */
using UnityEngine;

public class LabelsHudTutorial : MonoBehaviour {
	
	[SerializeField] private TextMesh TextCoins;
	[SerializeField] private TextMesh TextDistance;
	[SerializeField] private TextMesh TextMultiplier;
	[SerializeField] private TextMesh TextDebug;
	
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
