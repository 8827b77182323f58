/*
 * On start, instantiates the main menu GUI prefab from the scene's PrefabsList.
 */
using UnityEngine;

public class MainMenuLoader : MonoBehaviour {
	
	void Start () {
		GameObject.Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiMainMenu"));
	}
	
	void Update () {
	
	}
}
