/*
 * Holds only a reference, opener, to a GameObject set in the inspector.
 */
using UnityEngine;

public class CellDoorPart : MonoBehaviour
{
    public GameObject opener;
}
