/*
 * Swaps between an opened and a closed door object and records whether it is open. Player reads
 * isOpen to finish the level, and Key calls OpenDoor.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public GameObject doorOpened;
    public GameObject doorClosed;
    public AudioSource fxDoorOpen;

    public bool isOpen = false;

    void Start()
    {
        // The door always starts a scene closed, whatever the active state the two objects were
        // saved with.
        CloseDoor();
    }

    public void OpenDoor()
    {
        doorOpened.SetActive(true);
        doorClosed.SetActive(false);

        fxDoorOpen.Play();
        
        isOpen = true;
    }

    /// <summary>
    /// Only the visuals are swapped here; isOpen keeps its value.
    /// </summary>
    public void CloseDoor()
    {
        doorOpened.SetActive(false);
        doorClosed.SetActive(true);
    }
}
