using System;
using UnityEngine;
using Random = UnityEngine.Random;

// ReSharper disable once CheckNamespace

/// <summary>
/// Controls the Snek book in the Snekwood Cutscene.
/// </summary>
public class SnekBookController : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Used to track which material the object currently has.
    /// </summary>
    private static int m_materialIndex = -1;
    #endregion

    #region Serialized Fields

    /// <summary>
    /// All the materials this object can cycle through.
    /// </summary>
    [SerializeField] private Material[] m_pageMaterials;

    /// <summary>
    /// The mesh renderer that will change.
    /// </summary>
    [SerializeField] private MeshRenderer m_meshRenderer;
    #endregion
    
    #region Events
    
    /// <summary>
    /// When the mesh needs to be updated.
    /// </summary>
    private static event Action UpdateBookRequired;
    #endregion
    
    #region Static Methods
    
    /// <summary>
    /// Changes to the next page.
    /// </summary>
    public static void NextPage()
    {
        // Contextual condition to allow for first time page selection.
        if (m_materialIndex != -1)
        {
            // The index is static, so every book shares one page. While it is still -1, it is left
            // alone so UpdateBook picks a random start.
            ++m_materialIndex;
        }

        // Try to update any subscribers to the mesh updated.
        UpdateBookRequired?.Invoke();
    }
    #endregion

    #region Unity Callbacks
    private void OnEnable()
    {
        // Subscribing and then refreshing at once makes a newly enabled book show the current
        // shared page.
        UpdateBookRequired += UpdateBook;
        UpdateBook();
    }

    private void OnDisable()
    {
        UpdateBookRequired -= UpdateBook;
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Can be used to visualize the flip without being in a dialogue.
    /// </summary>
    [ContextMenu("NextPage")]
    private void TestPage()
    {
        NextPage();
    }
    
    /// <summary>
    /// Uses <see cref="m_materialIndex"/> to change the book's visuals.
    /// </summary>
    private void UpdateBook()
    {
        if (m_materialIndex == -1)
        {
            // The int overload excludes the max, so the index is 0 to Length - 1.
            m_materialIndex = Random.Range(0, m_pageMaterials.Length);
        }
        
        // Force-reset if too high.
        if (m_materialIndex > (m_pageMaterials.Length - 1))
        {
            // Wraps past the last page. With 3 materials, index 3 becomes 0.
            m_materialIndex = 0;
        }
        
        // Assigning .material gives this renderer its own material instance.
        m_meshRenderer.material = m_pageMaterials[m_materialIndex];
    }
    #endregion
}
