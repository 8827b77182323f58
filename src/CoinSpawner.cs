/*
 * Lays rows of coins ahead of the skater: each time the skater passes the spawner it moves one
 * interval further and fills a lane there, skipping spots blocked by objects on the layer mask.
 * All coins sit under one container that reset replaces.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
    [SerializeField]
    private LayerMask _layer;

    [SerializeField]
    private int _distance;

    [SerializeField]
    private int _maxCoins;

    private GameObject _coins;
    private Transform _skater;

    private PrefabsList _prefabs;

    public void reset()
    {
        _skater = Game.Instance.getSkater().transform;

        if (_coins != null)
        {
            Destroy(_coins);
        }
        _coins = new GameObject();
        _coins.name = "Coins";

        transform.position = new Vector3(0, 0, _distance);
    }

    // Use this for initialization
    void Start()
    {
        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        reset();
    }

    // Update is called once per frame
    void Update()
    {

        // Spawning follows the move, so the new row starts at the advanced position.
        if (transform.position.z < _skater.position.z)
        {
            transform.position = new Vector3(0, 0, transform.position.z + _distance);
            spawnCoins();
        }
    }


    private void spawnCoins()
    {
        // Integer Random.Range excludes the upper bound, giving -1, 0 or 1, so the lane is -2, 0
        // or 2.
        int _line = Random.Range(-1, 2);
        _line *= 2;

        for (int i = 0; i < _maxCoins; i++)
        {
            // Coins cover half the interval: with distance 40 and 10 coins they are 2 units apart.
            Vector3 _objectPosition = new Vector3(_line, 1, transform.position.z + _distance * 0.5f / _maxCoins * i);

            // A downward ray finds anything above the spot and a forward ray anything just ahead;
            // a hit on either skips that coin.
            RaycastHit[] _tmpHits = Physics.RaycastAll(_objectPosition + Vector3.up * 5 - Vector3.forward * 0.5f, Vector3.down, 6, _layer);

            if (_tmpHits.Length == 0)
            {
                _tmpHits = Physics.RaycastAll(_objectPosition - Vector3.up * 0.5f - Vector3.forward * 0.5f, Vector3.forward, 2, _layer);

                if (_tmpHits.Length == 0)
                {
                    GameObject _newObject = Instantiate(_prefabs.getCoin(), _objectPosition, Quaternion.identity) as GameObject;
                    _newObject.transform.parent = _coins.transform;
                    _newObject.GetComponent<CoinController>().init(0.1f + _skater.GetComponent<Rigidbody>().velocity.z * 0.015f);
                }
            }
        }

        // Coins more than 100 units behind the skater are removed; Destroy takes effect at frame
        // end, so the loop over children is not disturbed.
        foreach (Transform child in _coins.transform)
        {
            if (child.position.z < _skater.position.z - 100)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
