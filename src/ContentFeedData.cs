/*
 * Describes one content-feed entry: its type, state, text links, image, colours, order and
 * platform restriction. Entries are authored as assets or built at runtime from an AddonSet by
 * DataFromAddonSet, and SetState changes the state later.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ContentFeedData", menuName = "Defiant/ContentFeed")]
public class ContentFeedData : ScriptableObject
{
    public enum ContentType {
        AddonSet,
        Generic,
    }

    public ContentType Type;
    public ContentState State;

    public string ID;
    public StringLink Title;
    public StringLink Description;
    public StringLink ContentsDescription;
    public StringLink ShortDescription;
    public Texture Image;
    public Color BannerColour;
    public Color PrimaryColour;
    public Color SecondaryColour;
    public Color BackgroundColour;
    public int Order;

    public bool RestrictToPlatforms;
    public List<Game.Platform> AvailablePlatforms;

    [HideInInspector]
    public StringLibrary Library;

    /// <summary>
    /// True when RestrictToPlatforms is off; otherwise true only when AvailablePlatforms contains
    /// the platform that Game.GetPlatform reports.
    /// </summary>
    public bool IsAvailableOnPlatform {
        get {
            return (!RestrictToPlatforms 
                || AvailablePlatforms.Contains(Game.GetPlatform()));
        }
    }

    public enum ContentState {
        ComingSoon,
        Free,
        Available,
        Claimed,
        Paid,
    }

    public void SetState(ContentState a_state) {
        State = a_state;
    }

    public static ContentFeedData DataFromAddonSet(AddonSet a_set)
    {
        ContentFeedData data = new ContentFeedData();
        data.Type = ContentType.AddonSet;
        // An unlocked set is Claimed. A locked set is Free if its add-on type is Free and
        // Available otherwise, so Paid and ComingSoon never come from here.
        if (a_set.IsUnlocked) {
            data.State = ContentState.Claimed;
        } else {
            data.State = AddonSet.AddonType.Free == a_set.AddonSetType ? ContentState.Free :
                ContentState.Available;
        }

        // Fields not copied here, such as the descriptions, Order and RestrictToPlatforms, keep
        // their defaults, so a built entry is unrestricted.
        data.ID = a_set.Id;
        data.Image = AssetBundleManager.Instance.LoadAsset<Texture>(a_set.Image);
        data.Title = a_set.Title;
        data.Library = a_set.StringLibrary;
        data.PrimaryColour = a_set.PrimaryColour;
        data.SecondaryColour = a_set.SecondaryColour;
        data.BannerColour = a_set.BannerColour;

        return data;
    }
}
