/*
 * Serializable buff record with a graphic index, a text index and a oneOnly flag. Appearance keeps
 * these in lists and as dictionary keys.
 */
using System;
using UnityEngine;

[Serializable]
public class Buff
{
    public int graphicIndex;
    public int textIndex;
    public bool oneOnly;

    public Buff(int graphicIndex, int textIndex, bool oneOnly = false)
    {
        this.graphicIndex = graphicIndex;
        this.textIndex = textIndex;
        this.oneOnly = oneOnly;
    }
}
