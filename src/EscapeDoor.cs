/*
 * Passes any collider entering this trigger to the DoorOpener on "escape_opener".
 */
using UnityEngine;

public class EscapeDoor : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        GameObject.Find("escape_opener").GetComponent<DoorOpener>().openDoor(other);
    }
}
