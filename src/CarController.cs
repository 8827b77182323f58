/*
 * Drives the car along z at the speed given to init once the skater is within 100 units behind it;
 * after any collision the car is no longer driven and physics alone moves it.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{

    private bool _colision;

    private Transform _skater;

    private float _velocity;

    public void init(float pVelocity)
    {
        _velocity = pVelocity;
    }

    void Start()
    {
        _colision = false;
        _skater = Game.Instance.getSkater().transform;
    }

    void Update()
    {
        if (!_colision)
        {
            if (transform.position.z - _skater.position.z < 100)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, _velocity);
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        _colision = true;
    }
}
