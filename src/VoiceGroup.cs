using System.Linq;
using UnityEngine;

//------------------------------------------------
// <summary>
// Create groups of voice clips that are mutually exclusive by use of precedence
// </summary>
//------------------------------------------------
public class VoiceGroup : MonoBehaviour, IConditionOwner 
{
   // for deciding which voice clip gets to play
   [SerializeField]
   private int m_precedence;
   
   VoiceGroup[] m_groups;
   
   IVoiceClip m_clip;
   
   #region Mono Behaviour
   
   /// <summary>
   /// Caches child groups sorted by precedence, highest first.
   /// </summary>
   private void Awake()
   {
      // cache list of clips, ordered by precedence
      m_groups = ObjectUtils.GetChildren<VoiceGroup>(transform)
         .OrderByDescending(vg => vg.Precedence)
         .ToArray();

      // choose first clip present on children
      IVoiceClip clip = null;
      // Only direct children are scanned, and the first one with a clip wins; any later clips are
      // ignored.
      foreach (Transform t in transform)
      {
         clip = t.GetComponent<IVoiceClip>();
         if (clip != null)
         {
            break;
         }
      }
      
      m_clip = clip;

      // error checking
      if (m_groups.Length == 0 && m_clip == null)
      {
         // A group with neither child groups nor a clip does nothing when it is evaluated.
         Debug.LogWarning("Voice group " + name + " - no group/s or clip provided", this);
      }
   }
   
   #endregion

   #region Public Interface

   public ConditionAND Condition { get { return m_condition; } set { m_condition = value; } }
   public int Precedence { get { return m_precedence; } }
   
   /// <summary>
   /// An inactive group or a failed condition stops the whole subtree, so nested groups never
   /// evaluate under a blocked parent.
   /// </summary>
   public void Evaluate()
   {
      // disabled
      if (!gameObject || !gameObject.activeInHierarchy)
      {
         return;
      }
         
      // condition
      if (m_condition != null && !m_condition.Check())
      {
         return;
      }
         
      // The group's own clip is evaluated before the child groups, which follow in descending
      // precedence.
      if (m_clip != null)
      {
         m_clip.Evaluate();
      }

      // evaluate descendant groups in order
      for (int groupIndex = 0; groupIndex < m_groups.Length; ++groupIndex)
      {
         VoiceGroup vg = m_groups[groupIndex];
         vg.Evaluate();
      }
   }

   public void LoadFromProfile()
   {
      if (m_clip != null)
      {
         m_clip.LoadFromProfile();
      }
      
      // m_groups is null until Awake has run.
      if (m_groups != null)
      {
         for (int groupIndex = 0; groupIndex < m_groups.Length; ++groupIndex)
         {
            VoiceGroup vg = m_groups[groupIndex];
            vg.LoadFromProfile();
         }
      }
   }

   #endregion

   // condition for execution
   [SerializeField]
   [HideInInspector]
   ConditionAND m_condition;
}
