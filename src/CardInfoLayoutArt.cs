/*
 * Loads a card's art into a UITexture. The material comes from the art component of the card's
 * template, and the texture loads from an asset bundle inside a coroutine. Once the material is
 * set, Update writes 0 to the _Fill property of the draw call's dynamic material whenever that
 * material exists and has the property.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class CardInfoLayoutArt : MonoBehaviour
{
    [SerializeField]
    UITexture m_cardArt;
    bool m_materialIsDirty = false;

    public void LoadArt(Card a_card)
    {
        StartCoroutine(DoLoadArt(a_card));
    }

    /// <summary>
    /// First throws if the template has no ArtCardTemplateComponent prefab.
    /// </summary>
    private IEnumerator DoLoadArt(Card a_card)
    {
        // Set art material.
        m_cardArt.material = CardManager.Instance.Templates.GetTemplate(a_card)
            .ComponentBindings.Select(cb => cb.Prefab)
            .OfType<ArtCardTemplateComponent>()
            .First()
            .TextureMaterial;

        m_materialIsDirty = true;

        // Setup art texture.
        var request = AssetBundleManager.Instance.LoadAssetAsync<Texture>(a_card.CardArt);
        if (request == null)
        {
            // A null request ends the load with the new material set but the texture unchanged.
            yield break;
        }
        yield return StartCoroutine(request);
        Texture texture = request.GetAsset<Texture>();
        m_cardArt.mainTexture = texture;

        // Hack to avoid artifacts on the frame where the asset is loaded.
        m_cardArt.enabled = true;
    }

    private void Update()
    {
        if (m_materialIsDirty
            && m_cardArt.drawCall != null
            && m_cardArt.drawCall.dynamicMaterial != null
            && m_cardArt.drawCall.dynamicMaterial.HasProperty("_Fill"))
        {
            m_cardArt.drawCall.dynamicMaterial.SetFloat("_Fill", 0.0f);
        }
    }
}
