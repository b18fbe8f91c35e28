/*
 * Pickup that opens its linked Door and then removes itself.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    public Door door;

    public void OpenDoor()
    {
        door.OpenDoor();
        Destroy(this.gameObject);
    }
}
