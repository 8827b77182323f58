/*
 * Places pickups along the road at fixed _distance steps. Whenever the skater passes the spawner's
 * z, the spawner advances one step and tries to place a pickup one further step ahead, alternating
 * between the Iman and Multiplicador prefabs.
 */
using UnityEngine;

public class PowerUpsSpawner : MonoBehaviour
{
	[SerializeField]
	LayerMask _layer;
	[SerializeField]
	int _distance;

	bool _multiplicador;

	GameObject _powerUps;
	PrefabsList _prefabs;
	Transform _skater;

	public void reset ()
	{
		_skater = Game.Instance.getSkater().transform;	

		if (_powerUps != null)
		{
			Destroy(_powerUps);
		}

		_powerUps = new GameObject();
		_powerUps.name = "PowerUps";
		
		this.transform.position = new Vector3(0, 0, _distance);
		_multiplicador = false;
	}
	
	void Start ()
	{
		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		reset();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.transform.position.z < _skater.position.z)
		{
			this.transform.position = new Vector3(0, 0, this.transform.position.z + _distance);
			spawnPowerUps();
		}
	}

	void spawnPowerUps()
	{
		int xposition = Random.Range(-1, 2);
		xposition *= 2;
		Vector3 position = new Vector3( xposition, 1, this.transform.position.z + _distance );
		// The ray starts 0.65 below and 7 behind the spot and runs 10 units forward on _layer. Any
		// hit skips this pickup and leaves the alternation unchanged. Example: a spawner moved to
		// 200 with _distance 100 puts the spot at z 300, probed from 293 to 303.
		RaycastHit[] hits = Physics.RaycastAll(position - Vector3.up * 0.65f - Vector3.forward * 7.0f, Vector3.forward, 10.0f, _layer);
		
		if (hits.Length == 0)
		{
			GameObject powerUp;
			
			if (_multiplicador)
			{
				powerUp = (GameObject)Instantiate(_prefabs.getMultiplicador(), position, Quaternion.identity);
			}
			else
			{
				powerUp = (GameObject)Instantiate(_prefabs.getIman(), position, Quaternion.identity);
			}
			
			powerUp.transform.parent = _powerUps.transform;
			_multiplicador = !_multiplicador;
		}	
	}
}
