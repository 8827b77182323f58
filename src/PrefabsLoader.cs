using UnityEngine;

/// <summary>
/// This holds a serialized list and has no behaviour of its own.
/// </summary>
public class PrefabsLoader : MonoBehaviour 
{
	[SerializeField]
	GameObject[] List;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
