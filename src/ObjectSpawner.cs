/*
 * Generates the road ahead of the skater in stretches. The spawner's own transform sits ahead on
 * z. Each frame the skater passes it, it jumps forward by a speed-dependent distance, clears
 * obstacles far behind the skater, and fills the new stretch with either static obstacles or
 * moving cars. Obstacle runs and car runs alternate, with a 100-unit gap at each switch. All
 * spawned objects sit under one "Obstacles" object that reset rebuilds, so reset must run before
 * Update uses _skater or _obstacles; Start calls it after finding PrefabsList.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
	[SerializeField]
	int _distance;

	[SerializeField]
	int _maxObjects;

	GameObject _obstacles;
	Transform _skater;
	float _distanceCount;
	bool _spawnCars;
	PrefabsList _prefabs;

	float _skaterMinVelocity;
	float _skaterMaxVelocity;

	public void reset()
	{
		_distanceCount = 0.0f;
		_spawnCars = false;
		
		if (_obstacles != null)
		{
			Destroy(_obstacles);
		}
		
		_obstacles = new GameObject();
		_obstacles.name = "Obstacles";
		_skater = Game.Instance.getSkater().transform;
		// Starts the spawner half a step behind the origin, shifted forward by four times the
		// skater's minimum speed.
		this.transform.position = new Vector3(0, 0, -(float)_distance * 0.5f + _skater.GetComponent<Skater>().getMinVelocity() * 4.0f);
		
		_skaterMinVelocity = _skater.GetComponent<Skater>().getMinVelocity();
		_skaterMaxVelocity = _skater.GetComponent<Skater>().getMaxVelocity();
	}

	void Start()
	{
		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		reset();
	}

	void Update()
	{
		if (this.transform.position.z < Game.Instance.getSkater().transform.position.z)
		{
			this.transform.position = new Vector3(0, 0, this.transform.position.z + calcDistance());
			deleteBackObstacles();

			// Obstacle runs last 1000 units and car runs 500, measured from _distanceCount, the z
			// where the current run began.
			int offsetDistance = _spawnCars ? 500  :   1000;

			if (this.transform.position.z - _distanceCount > offsetDistance)
			{
				this.transform.position = new Vector3(0, 0, this.transform.position.z + 100.0f); 
				_spawnCars = !_spawnCars;
				_distanceCount =  this.transform.position.z;
			}

			if (_spawnCars)
			{
				spawnCars();
			} 
			else
			{
				spawnObjects();
			}
		}
	}

	void spawnObjects()
	{
		float porcentaje = this.transform.position.z;
		
		// The share of easy obstacles falls with distance. For example, _maxObjects 10 at z 8000
		// gives 0.5: five easy obstacles, then five hard ones, each calcDistance/10 apart.
		if (porcentaje < 2500) 
		{
			porcentaje = 1.0f;
		} 
		else if (porcentaje < 7000)
		{
			porcentaje = 0.75f;
		} 
		else if (porcentaje < 10000)
		{
			porcentaje = 0.5f;
		}  
		else if (porcentaje < 15000)
		{
			porcentaje = 0.25f;
		} 
		else
		{
			porcentaje = 0.0f;
		}

		for (int i = 0; i < (int)(_maxObjects * porcentaje); i++)
		{
			GameObject obstacle = (GameObject)Instantiate(_prefabs.getObstacle(), new Vector3(this.transform.position.x, 0, this.transform.position.z + ((calcDistance() / _maxObjects) * i)), Quaternion.identity);
			obstacle.transform.parent = _obstacles.transform;
		}
		
		for (int i = (int)(_maxObjects * porcentaje); i < _maxObjects; i++)
		{
			GameObject hardObstacle = (GameObject)Instantiate(_prefabs.getObstacleHard(), new Vector3(this.transform.position.x, 0, this.transform.position.z + ((calcDistance() / _maxObjects) * i)), Quaternion.identity);
			hardObstacle.transform.parent = _obstacles.transform;
		}	
	}

	void spawnCars()
	{
		float velocity = calcCarVelocity();

		for (int i = 0; i < _maxObjects * 2; i++)
		{
			// Integer Random.Range excludes the upper bound, so lanes are x = -2, 0 or 2.
			int xposition = Random.Range(-1, 2);
			xposition *= 2;
			
			GameObject car = (GameObject)Instantiate(_prefabs.getCar(), new Vector3(xposition, 0, this.transform.position.z + ((calcDistance() / (_maxObjects * 2)) * i)), Quaternion.identity);
			car.transform.parent = _obstacles.transform;

			car.GetComponent<CarController>().init(velocity);
		}
	}

	void deleteBackObstacles()
	{
		foreach (Transform item in _obstacles.transform) 
		{
			if (item.position.z < (_skater.position.z - 100.0f)) 
			{
				Destroy(item.gameObject);
			}
		}	
	}

	public void deleteFrontObstacles()
	{
		float skaterPositionZ = _skater.transform.position.z;

		Skater skater = _skater.GetComponent<Skater>();
		float skaterDeltaZ = skater.calcVelocity(skaterPositionZ) * 6.0f; 
		// Cars get a window of 5.5 times the skater speed plus twice the car speed's magnitude;
		// other obstacles get 6 times the skater speed.
		float carDeltaZ = (skater.calcVelocity(skaterPositionZ) * 5.5f) + (-calcCarVelocity() * 2.0f); 

		foreach (Transform item in GameObject.Find("Obstacles").transform) 
		{
			if(item.tag == "Car")
			{
				if(item.position.z < (skaterPositionZ + carDeltaZ))
				{
					Destroy(item.gameObject);
				}
			}
			else
			{
				if(item.position.z < (skaterPositionZ + skaterDeltaZ))
				{
					Destroy(item.gameObject);
				}
			}
		}
	}

	// Helper
	float calcDistance()
	{
		// Example: _distance 50, min speed 10, max speed 30 and current z speed 20 give 50 + 10 *
		// 3 = 80.
		return _distance + ((_skater.GetComponent<Rigidbody>().velocity.z - _skaterMinVelocity) * (_skaterMaxVelocity * 0.1f));
	}

	// Helper
	float calcCarVelocity()
	{
		// Grows 10% in magnitude per 1000 units: at z 5000 it is -30 * 1.5 = -45.
		return -30.0f * (1.0f + this.transform.position.z / 1000.0f * 0.1f);
	}

	bool getSpawnCars()
	{
		return _spawnCars;
	}
}
