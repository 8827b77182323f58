/*
 * Spins a pickup one full turn per second about y until a trigger collider tagged Skater enters
 * it; it then rises 5 units per second and destroys itself after 2 seconds.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
	bool _collision;

	// Use this for initialization
	void Start ()
	{
		_collision = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!_collision)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + 360 * Time.deltaTime, 0));
		}
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y + 5 * Time.deltaTime, transform.position.z);
		}
	}

	void destroy()
	{
		Destroy(this.gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Skater" && col.isTrigger)
		{
			_collision = true;
			Invoke("destroy", 2.0f);
		}
	}
}
