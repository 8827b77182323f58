/*
 * Registry of prefab references kept across scene loads and read by the spawners through getter
 * methods. Most array getters return a random entry, while getSkater and getGui search by skater
 * type or object name.
 */
using UnityEngine;

public class PrefabsList : MonoBehaviour 
{
	[SerializeField]
	GameObject[] Street;

	[SerializeField]
	GameObject[] Skater;
	
	[SerializeField]
	GameObject SkaterTutorial;
	
	[SerializeField]
	GameObject[] Gui;

	[SerializeField]
	GameObject[] Obstacles;

	[SerializeField]
	GameObject[] ObstaclesHard;

	[SerializeField]
	GameObject[] Cars;

	[SerializeField]
	GameObject Coin;
	
	[SerializeField]
	GameObject Iman;

	[SerializeField]
	GameObject Multiplicador;

	[SerializeField]
	GameObject ObstacleToJump;

	[SerializeField]
	GameObject ObstacleToDuck;
	
	[SerializeField]
	GameObject[] ObstaclesTutorial;

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public GameObject getSkater(eSkaterType pType)
	{
		GameObject found = null;

		// The loop does not stop at a match, so the last entry of that type wins; the result is
		// null when none match.
		foreach (GameObject item in Skater) 
		{
			if(item.GetComponent<Skater>()._skaterType == pType)
			{
				found = item;
			}
		}

		return found;
	}

	public GameObject getSkaterTutorial()
	{
		return SkaterTutorial;
	}
	
	public GameObject getStreet()
	{
		// Integer Random.Range excludes the maximum, so any index from 0 to Length - 1 can come
		// back; the array must not be empty.
		return Street [ Random.Range (0, Street.Length)];
	}
	
	public GameObject getObstacle()
	{
		return Obstacles[Random.Range(0, Obstacles.Length)];
	}
	
	public GameObject getObstacleHard()
	{
		return ObstaclesHard[Random.Range(0, ObstaclesHard.Length)];
	}

	public GameObject getCar()
	{
		return Cars[Random.Range(0, Cars.Length)];
	}
	
	public GameObject getCoin()
	{
		return Coin;
	}
	
	public GameObject getIman()
	{
		return Iman;
	}

	public GameObject getMultiplicador()
	{
		return Multiplicador;
	}
	
	public GameObject getObstacleToDuck()
	{
		return ObstacleToDuck;
	}

	public GameObject getObstacleToJump()
	{
		return ObstacleToJump;
	}

	public GameObject getObstacleTutorial()
	{
		return ObstaclesTutorial[Random.Range(0, ObstaclesTutorial.Length)];
	}

	public GameObject getGui (string pName)
	{
		GameObject found = null;

		// As in getSkater, the last prefab with this exact name is returned, or null if none
		// matches.
		foreach (GameObject item in Gui) 
		{
			if(item.name == pName)
			{
				found = item;
			}
		}
		
		return found;
	}
}
