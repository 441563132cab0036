/*
 * Stores score display settings as an asset: a total-score entry, display entries per score
 * category and textures per companion type. Both lookups scan their arrays in order and return the
 * first match, so a repeated type hides any later entry for it. A category with no entry falls
 * back to TotalScore, and a companion type with no entry gives null.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScoreDisplayData", menuName = "Fentera/Scores")]
public class ScoreDisplayData : ScriptableObject
{
    [System.Serializable]
    public struct DisplayData
    {
        public StringLink Title;
        public string IconSprite;
    }

    [System.Serializable]
    public struct CompanionData
    {
        public CompanionType Type;
        public Texture Texture;
    }

    [System.Serializable]
    public struct ScoreDisplayItemData
    {
        public ScoreCategoryEnum Type;
        public DisplayData Display;
    }

    public DisplayData TotalScore;
    public CompanionData[] CompanionDataCollection;
    public ScoreDisplayItemData[] ScoreItemData;

    public DisplayData GetDisplay(ScoreCategoryEnum a_category)
    {
        foreach (var itemData in ScoreItemData)
        {
            if (itemData.Type == a_category)
            {
                return itemData.Display;
            }
        }

        return TotalScore;
    }

    public Texture GetTextureForCompanion(CompanionType a_type)
    {
        foreach (var companion in CompanionDataCollection)
        {
            if (companion.Type == a_type)
            {
                return companion.Texture;
            }
        }

        return null;
    }
}
