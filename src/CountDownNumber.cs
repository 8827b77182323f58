/*
 * Fades a number's material from opaque to transparent over about one second after setActive, then
 * hides it and goes inactive.
 */
using UnityEngine;

public class CountDownNumber : MonoBehaviour
{
    private bool _active;
    private float _alpha;

    [SerializeField]
    private bool Active;

    void Awake()
    {
        // The serialized Active flag decides whether fading starts at load.
        _active = Active;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (_active)
        {
            Color _color = gameObject.GetComponent<Renderer>().material.color;
            _color.a = _alpha;
            gameObject.GetComponent<Renderer>().material.color = _color;
            _alpha -= Time.deltaTime;

            if (_alpha < 0)
            {
                reset();
            }
        }
    }

    public void setActive()
    {
        // Ignored while already fading, so repeated calls do not restart the fade.
        if (!_active)
        {
            _active = true;
            _alpha = 1;
        }
    }

    public void reset()
    {
        _alpha = 0;
        Color _color = gameObject.GetComponent<Renderer>().material.color;
        _color.a = _alpha;
        gameObject.GetComponent<Renderer>().material.color = _color;
        _active = false;
    }
}
