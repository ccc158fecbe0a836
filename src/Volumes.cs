/*
 * Holds four fixed float volume levels, ranging from 0.35 to 1, as compile-time constants.
 */
using UnityEngine;

public class Volumes
{
    public const float MASTER = 1f;
    public const float DUCK_MASTER = 0.8f; 
    public const float DUCK_LETTER = 0.4f;     
    public const float AMBIENCE_BED = 0.35f;        
}
