using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Spawns the models for a sigil value onto the owner's attach nodes. Models from the previous call
/// are cleared first.
/// </summary>
public class ModelAttachmentSigil : ModelAttachment
{
    [SerializeField] PlayerSigilSet m_playerSigilSet = null;
    private List<GameObject> m_modelList = new List<GameObject>();

    public override void Init(Model a_model, IModelOwner a_owner)
    {
        // Clearing happens even when there is no player, so a re-init never leaves stale sigil
        // models.
        ClearModels();

        // Get the list of sigils this player has current unlocked and their data, then find the one that is equipped and try to initialise it.
        if(Player.Instance != null && Player.Instance.Customisation != null)
        {
            int sigil = Player.Instance.Customisation.Sigil;
            
            PlayerSigilSet.SigilSetData sigilData = m_playerSigilSet.GetSigilData(sigil);
            
            ProcessSigilData(sigilData, a_owner);
        }
    }
    
    public void SetCustomSigil(IModelOwner a_owner, int a_sigilValue)
    {
        ClearModels();
        
        PlayerSigilSet.SigilSetData sigilData = m_playerSigilSet.GetSigilData(a_sigilValue);

        ProcessSigilData(sigilData, a_owner);
    }

    private void ProcessSigilData(PlayerSigilSet.SigilSetData a_sigilData, IModelOwner a_owner)
    {
        if(a_sigilData.ModelData != null)
        {               
            foreach(PlayerSigilSet.ModelAttachData data in a_sigilData.ModelData)
            {
                PlayerSigilSet.ModelAttachData attachData = data;

                // Needs an owner with a Model. An empty or unknown attach point name falls back to
                // the owner's root transform.
                Transform attachPoint = a_owner.Model.FindAttachNode(attachData.AttachPoint);

                // Add an instance of the appropriate model and add it to our list so that we can clear out on a re-init.
                Model modelInstance = ObjectUtils.Instantiate(attachData.ModelPrefab, attachPoint, true);
                if(modelInstance != null && modelInstance.gameObject != null)
                {
                    m_modelList.Add(modelInstance.gameObject);
                }
            }
        }
    }

    private void ClearModels()
    {
        // Destroy is deferred to the end of the frame, but entries leave the list at once.
        while(m_modelList.Count > 0)
        {
            GameObject item = m_modelList[0];
            Destroy(item);
            m_modelList.RemoveAt(0);
        }
        m_modelList.Clear();
    }
}
