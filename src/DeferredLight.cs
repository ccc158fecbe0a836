/*
 * On start, removes this object's light at the lowest quality level or on mobile.
 */
using UnityEngine;

public class DeferredLight : MonoBehaviour
{
    private void Start()
    {
        if (QualitySettings.GetQualityLevel() == 0 || _TinyKeepMain.isMobile())
        {
            Destroy(light);
        }
    }
}
