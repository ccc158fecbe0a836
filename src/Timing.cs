/*
 * Holds one compile-time slow-motion constant, 0.3, for shared use.
 */
using UnityEngine;

public class Timing : MonoBehaviour
{
    public const float SLOMO = 0.3f;
}
