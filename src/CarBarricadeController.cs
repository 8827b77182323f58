/*
 * Once its z is less than 20 ahead of the skater's, the barricade's body is driven toward the
 * skater at 5 units per second, until anything collides with it.
 */
using UnityEngine;

public class CarBarricadeController : MonoBehaviour {

    private bool _colision;

    void Start()
    {
        _colision = false;
    }

    void Update()
    {
        if (!_colision)
        {
            if (transform.position.z - Game.Instance.getSkater().transform.position.z < 20)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
            }
        }
    }

    void OnCollisionEnter(Collision col) {
        _colision = true;
    }
}
