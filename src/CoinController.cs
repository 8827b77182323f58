/*
 * Spins a coin, pulls it toward the skater while it is magnetised, and once the skater's trigger
 * collider touches it, flies it away and destroys it two seconds later.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {

    private bool _collision;
    private bool _imanted;

    private float _velocity;

    private Transform _skater;

    private bool _tutorial;

    public void init(float pVelocity) {
        _velocity = pVelocity;
    }

    /// <summary>
    /// The tutorial overload supplies the skater directly; the other leaves it to Start, which
    /// takes it from Game. In the tutorial only setImanted turns the pull on.
    /// </summary>
    public void init(float pVelocity, bool pTutorial, Transform pSkater)
    {
        _velocity = pVelocity;
        _tutorial = pTutorial;
        _skater = pSkater;
    }

	// Use this for initialization
	void Start () {

        _collision = false;
        if (!_tutorial)
        {
            _skater = Game.Instance.getSkater().transform;
        }
	}
	
	// Update is called once per frame
	void Update () {

        if (!_collision)
        {
                transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + 100 * Time.deltaTime, 0));

                float _distance = transform.position.z - _skater.position.z;
                // Only coins between 1 unit behind and 10 ahead of the skater are pulled. Once
                // marked, a coin stays pulled after the magnet time ends; each frame it moves at
                // most _velocity units, e.g. 0.4 when the spawner saw a z velocity of 20.
                if (_distance < 10 && _distance > -1)
                {
                    if (_imanted)
                    {
                        if (!_tutorial)
                        {
                            transform.position = Vector3.MoveTowards(transform.position, _skater.GetComponent<Skater>().getColliderPosition() + Vector3.up, _velocity);
                        }
                        else
                        {
                            transform.position = Vector3.MoveTowards(transform.position, _skater.GetComponent<SkaterTutorial>().getColliderPosition() + Vector3.up, _velocity);
                        }
                    }
                    else if (!_tutorial && Game.Instance.getIman())
                    {
                        _imanted = true;
                    }
                }
        }
        else
        {
            // Flight after pickup is frame-rate independent: per second 10 units left, 5 up and 5
            // back.
            transform.position = new Vector3(transform.position.x - 10 * Time.deltaTime, transform.position.y + 5 * Time.deltaTime, transform.position.z - 5 * Time.deltaTime);
        }
	}


    private void destroy()
    {
        Destroy(gameObject);
    }


    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Skater" && col.isTrigger == true)
        {
            _collision = true;
            // Invoke looks the method up by name, so renaming destroy stops the removal without an
            // error.
            Invoke("destroy", 2f);
        }
    }

    public void setImanted()
    {
        _imanted = true;
    }
}
