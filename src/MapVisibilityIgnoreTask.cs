/*
 * Edits the map layout's collection of slots ignored by visibility, using a single slot and a list
 * of slots, in replace, add or remove mode. It can then request a visibility refresh; in that case
 * the task ends from the map's completion callback, otherwise it ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Map")]
[Name("Set Map Visibility Ignore Slots")]
public class MapVisibilityIgnoreTask : ActionTask
{
    /// <summary>
    /// Replace clears the current slots before adding, Add appends, and Remove deletes each given
    /// slot.
    /// </summary>
    public enum ModeType
    {
        Replace,
        Add,
        Remove,
    }

    [HideInInspector]
    public ModeType m_modeType = ModeType.Replace;

    [SerializeField]
    [HideInInspector]
    public BBParameter<MapLayoutSlot> m_slotToIgnore = new BBParameter<MapLayoutSlot>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<MapLayoutSlot>> m_slotsToIgnore = new BBParameter<List<MapLayoutSlot>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_refreshVisibility = new BBParameter<bool>();

    public MapVisibilityIgnoreTask()
    {

    }

    protected override string info
      => string.Format("{0} Map Visibility Ignore Slots {1}, {2}",
                       m_modeType,
                       m_slotToIgnore,
                       m_slotsToIgnore);

    /// <summary>
    /// Yields the single slot first, then each non-null list entry, so null entries never reach the
    /// layout. For example, single A and list [B, null, C] yield A, B, C.
    /// </summary>
    private IEnumerable<MapLayoutSlot> SlotsToIgnore
    {
      get
      {
        MapLayoutSlot slot = m_slotToIgnore.value;
        if(slot != null)
        {
          yield return slot;
        }

        List<MapLayoutSlot> slots = m_slotsToIgnore.value;

        if (slots != null)
        {
          for (int i = 0; i < slots.Count; i++)
          {
            MapLayoutSlot listSlot = slots[i];

            if (listSlot != null)
            {
              yield return listSlot;
            }
          }
        }
      }
    }

    /// <summary>
    /// With no map, the task just ends. With a map but no layout, the slot edit is skipped, but a
    /// requested refresh still runs.
    /// </summary>
    protected override void OnExecute()
    {
        Map map = Map.Instance;
        if(map != null)
        {
          MapLayout layout = map.MapLayout;

          if (layout != null)
          {
            if (m_modeType == ModeType.Replace)
            {
              // In Replace mode with no slots given, the ignore collection ends up empty.
              layout.VisibilityIgnoreSlots.Clear();

              foreach (MapLayoutSlot slot in SlotsToIgnore)
              {
                  layout.VisibilityIgnoreSlots.Add(slot);
              }
            }

            else if (m_modeType == ModeType.Add)
            {
              foreach (MapLayoutSlot slot in SlotsToIgnore)
              {
                  layout.VisibilityIgnoreSlots.Add(slot);
              }
            }

            else if (m_modeType == ModeType.Remove)
            {
              foreach (MapLayoutSlot slot in SlotsToIgnore)
              {
                  layout.VisibilityIgnoreSlots.Remove(slot);
              }
            }
          }

          if (m_refreshVisibility.value)
          {
            // Returns here so that EndAction is reached only through the refresh callback, not
            // also at the bottom.
            map.RefreshVisibility(OnComplete);
            return;
          }
        }

      OnComplete();
    }

    /// <summary>
    /// Makes the same slot edit as OnExecute, without refreshing or ending. It does so only when
    /// the slot list is bound to a non-null list, even though the single slot is also applied.
    /// </summary>
    private void ApplySlots()
    {
      Map map = Map.Instance;
      if (map != null)
      {
        MapLayout layout = map.MapLayout;

        if (layout != null)
        {
          List<MapLayoutSlot> slots = m_slotsToIgnore.value;

          if (slots != null)
          {
            if (m_modeType == ModeType.Replace)
            {
              layout.VisibilityIgnoreSlots.Clear();

              foreach (MapLayoutSlot slot in SlotsToIgnore)
              {
                  layout.VisibilityIgnoreSlots.Add(slot);
              }
            }

            else if (m_modeType == ModeType.Add)
            {
              foreach (MapLayoutSlot slot in SlotsToIgnore)
              {
                  layout.VisibilityIgnoreSlots.Add(slot);
              }
            }

            else if (m_modeType == ModeType.Remove)
            {
              foreach (MapLayoutSlot slot in SlotsToIgnore)
              {
                  layout.VisibilityIgnoreSlots.Remove(slot);
              }
            }
          }
        }
      }
    }

    private void OnComplete()
    {
      EndAction();
    }
}
