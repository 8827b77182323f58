/*
 * Creates the store GUI when the scene starts by instantiating the "GuiStore" prefab taken from
 * the scene's PrefabsList object.
 */
using UnityEngine;

public class StoreLoader : MonoBehaviour
{
	//-----------------------------------------------------------------------------------------
	private void Start ()
	{
		Instantiate (GameObject.Find ("PrefabsList").GetComponent<PrefabsList> ().getGui ("GuiStore"));
	}
	//-----------------------------------------------------------------------------------------
	private void Update ()
	{
	}
}
