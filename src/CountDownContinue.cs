/*
 * Counts down from 10 to 0, one step per second of unpaused time, showing the number in the text
 * mesh; getFinish reports true once zero is reached.
 */
using UnityEngine;

public class CountDownContinue : MonoBehaviour
{
    private const float cNumberTime = 1f;

    [SerializeField]
    private TextMesh _text;

    private float _timer;

    private bool _paused;
    private int _count;

    private bool _active = true;

    // Use this for initialization
    void Start()
    {
        reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (_active)
        {
            if (!_paused)
            {
                // Pausing freezes the timer, so the shown number holds.
                _timer += Time.deltaTime;
            }

            if (_timer > cNumberTime)
            {
                // Resetting to zero drops any time past the second, so each step lasts at least a
                // full second.
                _timer = 0;
                _count--;
                _text.text = _count.ToString();

                if (_count == 0)
                {
                    _active = false;
                }
            }
        }
    }


    public void reset()
    {
        _timer = 0;
        _active = true;
        _count = 10;
        _text.text = _count.ToString();
    }

    public bool getFinish()
    {
        return !_active;
    }

    void OnDestroy()
    {
        
    }

    public void setPaused(bool pValue)
    {
        _paused = pValue;
    }
}
