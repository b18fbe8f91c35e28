using UnityEngine;

/// <summary>
/// Drives the camera's shake animation; the Animator must sit on the same object.
/// </summary>
public class AnimationCamera : MonoBehaviour
{
    private Animator camAnim;

    // Start is called before the first frame update
    void Start()
    {
        camAnim = GetComponent<Animator>();
    }

    public void Shake()
    {
        camAnim.SetTrigger("Shake");
    }
}
