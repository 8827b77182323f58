/*
 * Loads the scene at build index 1 after time seconds from start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class NextScene : MonoBehaviour
{
    public float time;

    // Use this for initialization
    void Start()
    {
        Invoke("Next", time);
    }

    void Next()
    {
        SceneManager.LoadScene(1);
    }

}
