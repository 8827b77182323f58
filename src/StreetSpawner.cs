/*
 * Keeps a road ahead of the game's skater by chaining street prefabs end to end under one
 * container. The spawner's own transform marks the origin of the newest street. Whenever the
 * skater passes that point, spawnStreet places another street at the previous street's "Limit"
 * child and removes streets left far behind.
 */
using UnityEngine;

public class StreetSpawner : MonoBehaviour
{
	private Transform _lastLimit;						// para guardar la posición del ultimo limite
	private GameObject _calles;							// contenedor de todas las calles para ordenarlas
	private Transform _skater;

	#region Inicialitation

	//-----------------------------------------------------------------------------------------
	public void reset ()
	{
		if(_calles != null)
		{
			// Calling reset again destroys the old container together with every street in it.
			Destroy(_calles);
		}

		_calles = new GameObject();
		_calles.name = "Streets";

		this.transform.position = new Vector3(0.0f,0.0f,-10.0f);
		// The chain starts from the spawner itself, so the first street lands at z = -10.
		_lastLimit = this.transform;

		_skater = Game.Instance.getSkater().transform;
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
		GameObject calleTMP = (GameObject)Instantiate(Game.Instance.getPrefabs().getStreet(),_lastLimit.position,Quaternion.identity) ;

		calleTMP.transform.parent = _calles.transform;
		
		this.transform.position = calleTMP.transform.position;
		
		foreach (Transform child in calleTMP.transform)
		{
			// The newest street's "Limit" child becomes the anchor for the next street. If no
			// child has that name, the previous anchor is kept.
			if(child.name == "Limit")
			{
				_lastLimit = child.transform;
			}
		}

		// borrar todas las calles que ya han pasado del prota
		foreach (Transform childCalle in _calles.transform)
		{
			// A street is removed once its origin is more than 100 units behind the skater, e.g. a
			// street at z 20 with the skater at 130.
			if(childCalle.position.z < _skater.position.z-100.0f)
			{
				Destroy(childCalle.gameObject);
			}
		}
	}

	#endregion
}
