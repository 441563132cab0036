/*
 * Lets the player cycle the game language with left/right input or two buttons. The language list
 * is built at runtime from prefab names in the loaded localization asset bundle, after waiting for
 * AssetBundleManager to exist. Next and Prev find the current language in that list and set its
 * neighbour, wrapping around at both ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class LanguageSelect : MonoBehaviour
{
    [SerializeField]
    UISelectable m_selectable;

    [SerializeField]
    UIButton m_leftButton;

    [SerializeField]
    UIButton m_rightButton;

    [SerializeField]
    string[] m_languageCodes;

    void Awake()
    {
        m_selectable.OnNavigateEvent += Navigate;
        m_leftButton.onClick.Add(new EventDelegate(Prev));
        m_rightButton.onClick.Add(new EventDelegate(Next));
    }

    void Start()
    {
        // On first activation OnEnable runs before Start, so the scan starts twice; each finished
        // run replaces m_languageCodes.
        StartCoroutine(EnumerateLanguages());
    }

    void OnEnable()
    {
        StartCoroutine(EnumerateLanguages());
    }

    IEnumerator EnumerateLanguages()
    {
        string assetBundleName = "localization";

        while (AssetBundleManager.Instance == null)
        {
            yield return null;
        }

        string[] prefabAssetPaths = null;
        if ((prefabAssetPaths == null || prefabAssetPaths.Length == 0))
        {
            string assetBundleVariant;
            LoadedAssetBundle loadedAsset = AssetBundleManager.Instance.GetLoadedAssetBundle(assetBundleName, out assetBundleVariant);
            // Names are read only from a bundle that is already loaded with no variant; otherwise
            // the serialized codes stay in place.
            if (loadedAsset != null && string.IsNullOrEmpty(assetBundleVariant))
            {
                prefabAssetPaths = loadedAsset.m_AssetBundle.GetAllAssetNames();
            }
        }

        if (prefabAssetPaths != null)
        {
            List<string> languageCodes = new List<string>(prefabAssetPaths.Length);
            for (int i = 0; i < prefabAssetPaths.Length; i++)
            {
                string prefix = "assets/prefabs/localization/";
                string path = prefabAssetPaths[i].ToLower();
                if (path.StartsWith(prefix) && path.EndsWith(".prefab"))
                {
                    // Example: assets/prefabs/localization/de.prefab gives de. Paths are
                    // lowercased first, so every collected code is lowercase.
                    languageCodes.Add(path.Substring(prefix.Length).Replace(".prefab", string.Empty));
                }
            }
            m_languageCodes = languageCodes.ToArray();
        }
    }

    int GetLanguageIndex()
    {
        for (int i = 0; i < m_languageCodes.Length; i++)
        {
            // Exact match, so a current language stored in another case is not found and -1 is
            // returned.
            if (m_languageCodes[i] == LanguageManager.Instance.CurrentLanguage) return i;
        }
        return -1;
    }

    void Navigate(InputButton a_inputButton)
    {
        switch(a_inputButton)
        {
            case InputButton.Left:
                Prev();
                break;
            case InputButton.Right:
                Next();
                break;
        }
    }

    void Next()
    {
        if (m_languageCodes != null && m_languageCodes.Length > 0)
        {
            int index = GetLanguageIndex();
            // With 3 codes, index 2 wraps to 0, and an unknown language (-1) goes to 0.
            int next = (index + 1) % m_languageCodes.Length;
            LanguageManager.Instance.CurrentLanguage = m_languageCodes[next];
            UIManager.Instance.TriggerEffect("pause_item_click", null);
        }
    }

    void Prev()
    {
        if (m_languageCodes != null && m_languageCodes.Length > 0)
        {
            int index = GetLanguageIndex();
            // Adding Length keeps the value non-negative: with 3 codes, index 0 gives 2 and -1
            // gives 1.
            int next = (index + m_languageCodes.Length - 1) % m_languageCodes.Length;
            LanguageManager.Instance.CurrentLanguage = m_languageCodes[next];
            UIManager.Instance.TriggerEffect("pause_item_click", null);
        }
    }
}
