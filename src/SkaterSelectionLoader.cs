/*
 * Spawns the skater-selection GUI prefab, looked up by name, on start.
 */
using UnityEngine;

public class SkaterSelectionLoader : MonoBehaviour {

	void Start () {
		Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiSkaterSelection"));
	}
	
	void Update () {
	
	}
}
