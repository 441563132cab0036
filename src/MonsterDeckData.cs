/*
 * Serializable counts for basic, advanced and elite monsters, grouped under default, discard and
 * fallback.
 */
using System;

[Serializable]
public class MonsterDeckData
{
    public int defaultBasic;
    public int defaultAdvanced;
    public int defaultElite;

    public int discardBasic;
    public int discardAdvanced;
    public int discardElite;

    public int fallbackBasic;
    public int fallbackAdvanced;
    public int fallbackElite;

    public void Dummy()
    {

    }
}
