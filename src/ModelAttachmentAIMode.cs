/*
 * Shows each accessory's objects only when its AIMode equals the owner controller's current Mode
 * and hides the others. Owners that are not an AIController leave every object as it is.
 */
using System;
using UnityEngine;

public class ModelAttachmentAIMode : ModelAttachment
{
    [Serializable]
    public class AIModeAccessory
    {
        public GameObject[] Objects;
        public AIMode AIMode;
    }

    [SerializeField] AIModeAccessory[]    m_accessories;

    public override void Init(Model a_model, IModelOwner a_owner)
    {
        AIController controller = a_owner as AIController;
        if(controller != null)
        {
            for(int i = 0; i < m_accessories.Length; i ++)
            {
                var accessory = m_accessories[i];
                foreach(var icon in m_accessories[i].Objects)
                {
                    // All objects of one accessory share its visibility, and several accessories
                    // may carry the same mode.
                    icon.SetActive(accessory.AIMode == controller.Mode);
                }
            }
        }
    }
}
