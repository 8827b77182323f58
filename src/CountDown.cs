/*
 * After reset, shows one step per second: background, 3, 2, 1, go, then a blank second, and after
 * six seconds hides its object. Each number fades itself, and calling setActive every frame is
 * harmless because it only starts an inactive number.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
    private const float cNumberTime = 1f;

    [SerializeField]
    private CountDownNumber _bg;

    [SerializeField]
    private CountDownNumber _1;

    [SerializeField]
    private CountDownNumber _2;

    [SerializeField]
    private CountDownNumber _3;

    [SerializeField]
    private CountDownNumber _go;

    private float _timer;

    private bool _active;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (_active)
        {
            _timer += Time.deltaTime;

            // Example: at 2.4 seconds the third branch shows the 2.
            if (_timer < cNumberTime)
            {
                _bg.setActive();
            }
            else if (_timer < cNumberTime * 2)
            {
                _3.setActive();
            }
            else if (_timer < cNumberTime * 3)
            {
                _2.setActive();
            }
            else if (_timer < cNumberTime * 4)
            {
                _1.setActive();
            }
            else if (_timer < cNumberTime * 5)
            {
                _go.setActive();
            }
            else if (_timer > cNumberTime * 6)
            {
                gameObject.SetActive(false);
            }
        }

	}

    public void reset()
    {
        _timer = 0;
        // Nothing runs until reset is called, since _active starts false.
        _active = true;
        _1.reset();
        _2.reset();
        _3.reset();
        _go.reset();
    }
}
