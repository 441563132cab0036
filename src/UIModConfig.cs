/*
 * Builds and drives the mod configuration screen. It creates one row per mod known to ModManager,
 * plus one row for each name shared by more than one Steam mod. It then orders the rows into
 * active, inactive and failed sections, using the save slot's mod list as the record of which mods
 * are active and in what order. Toggle, MoveUp and MoveDown edit that list; each then calls
 * UpdateContents to re-sort the rows and UpdateLoadedAssets to restart asset loading. Display must
 * run before the other methods have rows to work on. Clear destroys the rows. Inspect and
 * CloseInspect open and close the info panel, signalling through OnToggleInfo.
 */
using Fentera;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIModConfig : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private UIModInfo m_modInfo = null;
    [SerializeField] private UISelectableGroup m_selectableGroup = null;
    [SerializeField] private UISelectable m_bgSelectable = null;

    [SerializeField] private UIScrollView m_modContentsScrollView = null;
    [SerializeField] private UITable m_modContentsTable = null;

    [Header("Containers")]
    [SerializeField] private Transform m_modActive = null;
    [SerializeField] private UILabel m_modActiveTally = null;
    [SerializeField] private Transform m_modInactive = null;
    [SerializeField] private UILabel m_modInactiveTally = null;
    [SerializeField] private Transform m_modFailed = null;
    [SerializeField] private UILabel m_modFailedTally = null;
    [SerializeField] private GameObject m_noModsContainer = null;

    [Header("Prefabs")]
    [SerializeField] private UIMod m_modPrefab = null;
    [SerializeField] private UIModConflict m_modConflictPrefab = null;

    [Header("String Links")]
    [SerializeField] private StringLink m_modOnString = null;
    [SerializeField] private StringLink m_modOffString = null;
    [SerializeField] private StringLink m_modInspectString = null;
    [SerializeField] private StringLink m_continueString = null;

    /// <summary>
    /// After UpdateContents, the order matches the display: active rows in profile order first,
    /// then inactive rows.
    /// </summary>
    private List<UIMod> m_mods = new List<UIMod>();
    private List<UIModConflict> m_modConflicts = new List<UIModConflict>();

    /// <summary>
    /// Kept so a newer load request can stop an unfinished one before starting again.
    /// </summary>
    private Coroutine m_loadingAssetsCoroutine = null;
    private bool m_inspecting = false;
    /// <summary>
    /// The row currently highlighted; HandleOnModHovered keeps at most one row selected.
    /// </summary>
    private UIMod m_currentSelectedMod = null;

    public event Action<bool> OnToggleInfo;

    public StringLink ModOnString { get { return m_modOnString; } }
    public StringLink ModOffString { get { return m_modOffString; } }
    public StringLink ModInspectString { get { return m_modInspectString; } }

    private Menu Menu { get { return GetComponent<Menu>(); } }

    /// <summary>
    /// Active mods, in load order, as stored in the current save slot; every edit on this screen
    /// goes through this list.
    /// </summary>
    private List<Fentera.Data.ModData> ProfileModData { get { return ProfileManager.Instance.SaveSlotData.Mods; } }

    public bool Inspecting { get { return m_inspecting; } }

    private void Awake()
    {
        // Routes scroll input received by the selectable group into the contents scroll view.
        m_selectableGroup.ScrollAction = OnScrolled;
    }
        
    public void Display()
    {
        Populate();
    }

    /// <summary>
    /// Hovers the first row, which is the top active mod, or the top inactive mod when none are
    /// active.
    /// </summary>
    public void SelectFirstMod()
    {
        if (m_mods != null)
        {
            UIMod mod = m_mods.FirstOrDefault();
            if (mod != null)
            {
                UISelection.TryHover(mod.Selectable);
            }
        }
    }

    public void Refresh()
    {
        m_modContentsTable.Reposition();
        m_modContentsScrollView.ResetPosition();
    }

    /// <summary>
    /// Compares the row's vertical extent with the panel's visible range. Example: clip height 400
    /// and offset 0 give top 200 and bottom -200. A row at y -250 with height 60 spans -220 to
    /// -280, so it falls below. With zero softness the adjustment is 280 - 400 = -120. A null row
    /// just resets to the start.
    /// </summary>
    public void ScrollTo(UIMod a_mod)
    {
        if (a_mod == null)
        {
            m_modContentsScrollView.ResetPosition();
            return;
        }
        UIWidget modWidget = a_mod.GetComponent<UIWidget>();
        UIPanel panel = m_modContentsScrollView.GetComponent<UIPanel>();

        Vector4 finalClipRegion = panel.finalClipRegion;
        Vector2 clipOffset = panel.clipOffset;

        Vector3 modPos = modWidget.transform.localPosition;
        float modHeight = modWidget.height;

        float top = clipOffset.y + finalClipRegion.w * 0.5f;
        float bottom = top - finalClipRegion.w;

        float modTop = modPos.y + modHeight * 0.5f;
        float modBottom = modTop - modHeight;

        // Row pokes above the visible top, so reset and shift by the negated row top.
        if (modTop > top)
        {
            float adjust = -modTop;
            m_modContentsScrollView.ResetPosition();
            m_modContentsScrollView.MoveRelative(new Vector3(0.0f, adjust, 0.0f));
        }
        else if (modBottom < bottom)
        {
            // The first row only needs a reset, which already shows the start of the list.
            if (m_mods != null && m_mods.Count > 0 && m_mods[0] == a_mod)
            {
                m_modContentsScrollView.ResetPosition();
            }
            else
            {
                float adjust = -modBottom - finalClipRegion.w + panel.clipSoftness.y * 2.0f;
                m_modContentsScrollView.ResetPosition();
                m_modContentsScrollView.MoveRelative(new Vector3(0.0f, adjust, 0.0f));
            }
        }
    }

    /// <summary>
    /// Assumes an InProfile row has a matching profile entry. Enabling appends a new entry, so the
    /// mod lands at the bottom of the active section.
    /// </summary>
    public void Toggle(UIMod a_mod)
    {
        if (a_mod.InProfile)
        {
            int index = FindProfileDataIndex(a_mod);
            ProfileModData.RemoveAt(index);
        }
        else
        {
            Fentera.Data.ModData modData = new Fentera.Data.ModData() { Name = a_mod.Mod.ModName };
            ProfileModData.Add(modData);
        }
        
        UpdateContents();
        UpdateLoadedAssets();
    }

    /// <summary>
    /// Assumes the entry is not first. Example: index 2 is removed and reinserted at 1, swapping
    /// places with the entry above it.
    /// </summary>
    public void MoveUp(UIMod a_mod)
    {
        List<Fentera.Data.ModData> modData = ProfileModData;
        int index = FindProfileDataIndex(a_mod);
        Fentera.Data.ModData mod = modData[index];
        modData.RemoveAt(index);
        modData.Insert(index - 1, mod);
        
        UpdateContents();
        UpdateLoadedAssets();
    }

    /// <summary>
    /// Assumes the entry is not last. Example: in a list of 4, index 1 is removed, leaving 3
    /// entries, and reinserted at 2.
    /// </summary>
    public void MoveDown(UIMod a_mod)
    {
        List<Fentera.Data.ModData> modData = ProfileModData;
        int index = FindProfileDataIndex(a_mod);
        Fentera.Data.ModData mod = modData[index];
        modData.RemoveAt(index);
        modData.Insert(index + 1, mod);
        
        UpdateContents();
        UpdateLoadedAssets();
    }

    /// <summary>
    /// Clicking the mod that is already shown closes the panel. Clicking a different mod while open
    /// only swaps the panel's contents, without raising OnToggleInfo again.
    /// </summary>
    public void Inspect(UIMod a_mod)
    {
        if (m_inspecting && a_mod.Mod == m_modInfo.Mod)
        {
            CloseInspect();
            return;
        }

        if (!m_inspecting)
        {
            m_inspecting = true;
            if (OnToggleInfo != null)
            {
                OnToggleInfo(true);
            }
        }
        m_modInfo.Init(this, a_mod.Mod);
    }

    /// <summary>
    /// Raises OnToggleInfo only on an actual open-to-closed change, so repeated calls are silent.
    /// </summary>
    public void CloseInspect()
    {
        if (m_inspecting)
        {
            m_inspecting = false;
            if (OnToggleInfo != null)
            {
                OnToggleInfo(false);
            }
        }
    }

    private void OnScrolled(UISelectable a_selectable, float a_delta)
    {
        m_modContentsScrollView.Scroll(a_delta);
    }

    /// <summary>
    /// Un-highlights the previous row before highlighting the new one; a null argument just clears
    /// the highlight.
    /// </summary>
    private void HandleOnModHovered(UIMod a_mod)
    {
        if (m_currentSelectedMod == a_mod)
        {
            return;
        }

        if (m_currentSelectedMod != null)
        {
            m_currentSelectedMod.SelectRow(false);
        }

        m_currentSelectedMod = a_mod;

        if (m_currentSelectedMod != null)
        {
            m_currentSelectedMod.SelectRow(true);
        }
    }

    /// <summary>
    /// Each row gets a drag-scroll component pointed at the shared scroll view, so dragging a row
    /// scrolls the list. Its selectables join the group for navigation.
    /// </summary>
    private void Populate()
    {
        List<Mod> mods = ModManager.Instance.Mods;

        for (int i = 0; i < mods.Count; i++)
        {
            Mod mod = mods[i];

            UIMod uiMod = GameObject.Instantiate(m_modPrefab, m_modContentsTable.transform);

            UIDragScrollView dragScrollView = uiMod.gameObject.GetComponent<UIDragScrollView>();
            if (dragScrollView == null)
            {
                dragScrollView = uiMod.gameObject.AddComponent<UIDragScrollView>();
            }
            dragScrollView.scrollView = m_modContentsScrollView;

            foreach (UISelectable selectable in uiMod.AllSelectables)
            {
                m_selectableGroup.Add(selectable);
            }

            uiMod.Init(this, mod);

            m_mods.Add(uiMod);
            uiMod.OnRowHovered += HandleOnModHovered;
        }

        // Maps each Steam mod name to all of its Steam ids. A name is added to conflictingMods
        // once, when its second id arrives (count is 1 before adding). Three mods named A
        // therefore add A a single time.
        Dictionary<string, List<ulong>> mapping = new Dictionary<string, List<ulong>>();
        List<string> conflictingMods = new List<string>();
        foreach (ModManager.SteamMod steamMod in ModManager.Instance.SteamMods)
        {
            List<ulong> currentConflicts;
            if (!mapping.TryGetValue(steamMod.Name, out currentConflicts))
            {
                currentConflicts = new List<ulong>();
                mapping.Add(steamMod.Name, currentConflicts);
            }
            if (currentConflicts.Count == 1)
            {
                conflictingMods.Add(steamMod.Name);
            }
            currentConflicts.Add(steamMod.SteamId);
        }

        for (int i = 0; i < conflictingMods.Count; i++)
        {
            string modName = conflictingMods[i];
            UIModConflict uiModConflict = GameObject.Instantiate(m_modConflictPrefab, m_modContentsTable.transform);
            UIDragScrollView dragScrollView = uiModConflict.gameObject.GetComponent<UIDragScrollView>();
            if (dragScrollView == null)
            {
                dragScrollView = uiModConflict.gameObject.AddComponent<UIDragScrollView>();
            }
            dragScrollView.scrollView = m_modContentsScrollView;

            // Label text is the name followed by its ids, for example "A - 1, 2".
            string conflict = modName + " - " + String.Join(", ", mapping[modName].Select(id => id.ToString()).ToArray());
            uiModConflict.Init(conflict);
            m_modConflicts.Add(uiModConflict);
        }

        UpdateContents();
        UpdateLoadedAssets();
    }
    
    /// <summary>
    /// Closes the inspector first so the panel does not keep showing a mod whose row is being
    /// destroyed. The group is then emptied and given back only the background selectable.
    /// </summary>
    public void Clear()
    {
        CloseInspect();

        for (int i = 0; i < m_mods.Count; i++)
        {
            UIMod uiMod = m_mods[i];
            uiMod.gameObject.SetActive(false);
            m_selectableGroup.Remove(uiMod.Selectable);
            Destroy(uiMod.gameObject);
        }
        m_mods.Clear();

        for (int i = 0; i < m_modConflicts.Count; i++)
        {
            UIModConflict uiModConflict = m_modConflicts[i];
            uiModConflict.gameObject.SetActive(false);
            Destroy(uiModConflict.gameObject);
        }
        m_modConflicts.Clear();

        m_selectableGroup.Clear(false);
        m_selectableGroup.Add(m_bgSelectable);

        // Reset any UI shenanigans.
        m_currentSelectedMod = null;
        m_modContentsTable.Reposition();
        m_modContentsScrollView.ResetPosition();
    }

    /// <summary>
    /// The first pass moves each profile entry's row to position i, so rows 0..n-1 follow profile
    /// order. Entries whose name matches no row are dropped from the profile list; i-- keeps the
    /// next entry from being skipped.
    /// </summary>
    private void UpdateContents()
    {
        m_modContentsScrollView.ResetPosition();

        List<Fentera.Data.ModData> modData = ProfileModData;
        for (int i = 0; i < modData.Count; i++)
        {
            Fentera.Data.ModData profileModData = modData[i];

            int index = FindModIndex(profileModData);
            if (index != -1)
            {
                UIMod mod = m_mods[index];
                m_mods.RemoveAt(index);
                m_mods.Insert(i, mod);

                mod.InProfile = true;
            }
            else
            {
                modData.RemoveAt(i--);
            }
        }

        List<Mod> mods = ModManager.Instance.Mods;
        // Inactive mods are those with no profile entry by name. They are placed after the active
        // rows in ModManager order.
        Mod[] inactiveMods = mods.Where(m => !modData.Any(d => d.Name == m.ModName)).ToArray();

        for (int i = 0; i < inactiveMods.Length; ++i)
        {
            Mod inactiveMod = inactiveMods[i];
            int index = FindModIndex(inactiveMod);
            UIMod inactiveUIMod = m_mods[index];
            m_mods.RemoveAt(index);
            m_mods.Insert(modData.Count + i, inactiveUIMod);

            inactiveUIMod.InProfile = false;
        }

        // Layout example with 2 active and 3 inactive: active header 0, active rows 1-2, inactive
        // header 3, inactive rows 4-6, failed header 7. Inactive rows get i+2 to leave room for
        // the inactive header.
        m_modActive.SetSiblingIndex(0);

        for (int i = 0; i < m_mods.Count; ++i)
        {
            UIMod mod = m_mods[i];

            int transformIndex = i + 1;
            if (!mod.InProfile)
            {
                transformIndex++;
            }

            mod.transform.SetSiblingIndex(transformIndex);

            UpdateNeighbours(i);
        }
        m_modActiveTally.text = modData.Count.ToString();
        m_modInactive.SetSiblingIndex(modData.Count + 1);
        // The conflict count is subtracted from the number of inactive mods to give the inactive
        // tally.
        m_modInactiveTally.text = (inactiveMods.Length - m_modConflicts.Count).ToString();
        if (m_modConflicts.Count > 0)
        {
            m_modFailed.gameObject.SetActive(true);
            m_modFailed.SetSiblingIndex(m_mods.Count + 2);
        }
        else
        {
            m_modFailed.gameObject.SetActive(false);
        }
        m_modFailedTally.text = m_modConflicts.Count.ToString();

        m_modContentsTable.Reposition();
        m_modContentsScrollView.ResetPosition();
        // The empty-state message depends only on whether ModManager has any mods.
        m_noModsContainer.gameObject.SetActive(mods.Count == 0);
    }

    /// <summary>
    /// Rows in the profile are marked LOADED before loading starts, and all others NONE.
    /// </summary>
    private void UpdateLoadedAssets()
    {
        for (int i = 0; i < m_mods.Count; ++i)
        {
            UIMod uiMod = m_mods[i];
            uiMod.Status = uiMod.InProfile ? UIModStatus.LOADED : UIModStatus.NONE;
        }

        if (m_loadingAssetsCoroutine != null)
        {
            StopCoroutine(m_loadingAssetsCoroutine);
            m_loadingAssetsCoroutine = null;
        }
        m_loadingAssetsCoroutine = StartCoroutine(LoadAssets());
    }

    /// <summary>
    /// Waits for AssetManager's mod asset load, then clears the handle so the next call does not
    /// stop a finished coroutine.
    /// </summary>
    private IEnumerator LoadAssets()
    {
        yield return StartCoroutine(AssetManager.Instance.LoadModAssets());

        m_loadingAssetsCoroutine = null;

        yield break;
    }

    /// <summary>
    /// Links a row to the rows above and below it in m_mods, passing null at either end.
    /// UpdateContents calls it once the order is final.
    /// </summary>
    private void UpdateNeighbours(int a_modIndex)
    {
        UIMod uiPrev = null;
        int prevIndex = a_modIndex - 1;
        if (prevIndex >= 0)
        {
            uiPrev = m_mods[prevIndex];
        }

        UIMod uiNext = null;
        int nextIndex = a_modIndex + 1;
        if (nextIndex < m_mods.Count) {
            uiNext = m_mods[nextIndex];
        }

        UIMod uiMod = m_mods[a_modIndex];
        uiMod.SetNeighbours(uiPrev, uiNext);
    }

    /// <summary>
    /// Matches by name against the profile list and returns -1 when the mod has no entry.
    /// </summary>
    private int FindProfileDataIndex(UIMod a_mod)
    {
        List<Fentera.Data.ModData> modData = ProfileModData;
        for (int i = 0; i < modData.Count; i++)
        {
            Fentera.Data.ModData mod = modData[i];
            if (mod.Name == a_mod.Mod.ModName)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Looks up a row by profile entry name; -1 means no loaded mod has that name.
    /// </summary>
    private int FindModIndex(Fentera.Data.ModData a_modData)
    {
        for (int i = 0; i < m_mods.Count; i++)
        {
            UIMod mod = m_mods[i];
            if (mod.Mod.ModName == a_modData.Name)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Looks up a row by Mod reference rather than by name.
    /// </summary>
    private int FindModIndex(Mod a_mod)
    {
        for (int i = 0; i < m_mods.Count; i++)
        {
            UIMod mod = m_mods[i];
            if (mod.Mod == a_mod)
            {
                return i;
            }
        }

        return -1;
    }
}

/// <summary>
/// Row listing a Steam mod name and the ids that share it; Init only sets the label.
/// </summary>
public class UIModConflict : MonoBehaviour
{
    [SerializeField] private UILabel m_title = null;

    public void Init(string a_conflict)
    {
        m_title.text = a_conflict;
    }
}
