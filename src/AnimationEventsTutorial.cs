using UnityEngine;

/// <summary>
/// Same as the game version but forwards to the tutorial skater.
/// </summary>
public class AnimationEventsTutorial : MonoBehaviour
{
    [SerializeField]
    private SkaterTutorial _skater;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void CrouchEnd()
    {
        _skater.setCrouchEnd();
    }

    public void JumpEnd()
    {
        _skater.setJumpEnd();
    }
}
