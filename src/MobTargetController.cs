/*
 * Exposes a public string array, hostileNames, and its Start does nothing.
 */
using UnityEngine;

public class MobTargetController : MonoBehaviour {

    public string[] hostileNames;

    void Start() {
        
    }
}
