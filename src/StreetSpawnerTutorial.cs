/*
 * Chains street prefabs end to end for the tutorial scene, with the prefab list and the skater
 * looked up by object name. The skater is the object Tutorial creates and names "Skater" in Awake,
 * so reset needs that object to exist. Each new street is placed at the previous street's "Limit"
 * child, and streets far behind are removed.
 */
using UnityEngine;

public class StreetSpawnerTutorial : MonoBehaviour
{
	private Transform _lastLimit;						// para guardar la posición del ultimo limite
	private GameObject _calles;							// contenedor de todas las calles para ordenarlas
	private Transform _skater;
	private PrefabsList _prefabs;

	#region Inicialitation

	//-----------------------------------------------------------------------------------------
	public void reset ()
	{
		// Calling reset again destroys the old container with all its streets and restarts the
		// chain at z = -10.
		if(_calles != null)
		{
			Destroy(_calles);
		}

		_calles = new GameObject();
		_calles.name = "Streets";

		this.transform.position = new Vector3(0.0f,0.0f,-10.0f);
		_lastLimit = this.transform;

		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		_skater = GameObject.Find("Skater").transform;
	}
	//-----------------------------------------------------------------------------------------
	private void Start ()
	{
		reset();
		spawnStreet();	
	}

	#endregion

	#region Update

	//-----------------------------------------------------------------------------------------
	private void Update ()
	{
		// The spawner sits at the newest street's origin, so a new street is added once the skater
		// moves past that point.
		if(this.transform.position.z < _skater.position.z)
		{
			spawnStreet();
		}
	}

	#endregion

	#region Spawn street

	//-----------------------------------------------------------------------------------------
	// spawn the new street
	private void spawnStreet ()
	{
		GameObject calleTMP = (GameObject)Instantiate(_prefabs.getStreet(),_lastLimit.position,Quaternion.identity) ;

		calleTMP.transform.parent = _calles.transform;
		
		this.transform.position = calleTMP.transform.position;
		
		foreach (Transform child in calleTMP.transform)
		{
			if(child.name == "Limit")
			{
				// If the new street has no child named "Limit", the next street reuses the
				// previous anchor.
				_lastLimit = child.transform;
			}
		}
		
		// borrar todas las calles que ya han pasado del prota
		foreach (Transform childCalle in _calles.transform)
		{
			// Streets more than 100 units behind the skater are destroyed, e.g. a street at z 20
			// with the skater at 130.
			if(childCalle.position.z < _skater.position.z-100.0f)
			{
				Destroy(childCalle.gameObject);
			}
		}
	}

	#endregion
}
