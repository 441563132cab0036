/*
 * Describes a mod as an asset keyed by its name: title, description, preview image, tags,
 * dependencies and publishing data come from the inspector, while the load callbacks and the
 * Error, Conflict and Missing flags are set at runtime. As an asset load context it derives the
 * bundle path for its assets and records problems reported while they are added to libraries.
 */
using UnityEngine;

public class Mod : MonoBehaviour, IStringLibraryOwner, IAsset, AssetManager.IAssetLoadContext
{
  public static readonly string ModAssetPath = "Assets/Mod.prefab";

  public StringLibrary StringLibrary
  {
    // Looked up on every access; returns null when no LocalStringLibrary sits on the same object.
    get { return GetComponent<LocalStringLibrary>(); }
  }
  
  public string AssetId
  {
    get { return m_modName; }
  }

  public string AssetGuid
  {
    // Always null, so AssetId, which is the mod name, is what identifies the mod.
    get { return null; }
  }

  [SerializeField] private string m_modName;
  public string ModName
  {
    get
    {
      return m_modName;
    }
    set
    {
      m_modName = value;
    }
  }
    
  [SerializeField] private string[] m_modDependencies = new string[0];
  public string[] ModDependencies
  {
    get
    {
      return m_modDependencies;
    }
  }

  [SerializeField] private StringLink m_title;
  public StringLink Title
  {
    get
    {
      return m_title;
    }
  }
  [SerializeField] private StringLink m_description;  
  public StringLink Description
  {
    get
    {
      return m_description;
    }
  }

  [SerializeField] private Texture2D m_previewImage;
  public Texture2D PreviewImage
  {
    get
    {
      return m_previewImage;
    }
  }

  [SerializeField]
  private string[] m_tags = new string[0];
  public string[] Tags
  {
    get
    {
      return m_tags;
    }
  }
  
  [SerializeField, HideInInspector] private ulong m_publishedFileId;
  public ulong PublishedFileId
  {
    get
    {
      return m_publishedFileId;
    }
    set
    {
      m_publishedFileId = value;
    }
  }

  [SerializeField, HideInInspector] private int m_svnBuild;
  public int SVNBuild
  {
    get
    {
      return m_svnBuild;
    }
    set
    {
      m_svnBuild = value;
    }
  }
  
  [SerializeField, HideInInspector] private string m_version;
  public string Version
  {
    get
    {
      return m_version;
    }
    set
    {
      m_version = value;
    }
  }

  AssetManager.AssetLoadDelegate m_onBeginLoad;
  public AssetManager.AssetLoadDelegate OnBeginLoad
  {
    get
    {
      return m_onBeginLoad;
    }
    set
    {
      m_onBeginLoad = value;
    }
  }

  AssetManager.AssetLoadDelegate m_onCompleteLoad;
  public AssetManager.AssetLoadDelegate OnCompleteLoad {
    get
    {
      return m_onCompleteLoad;
    }
    set
    {
      m_onCompleteLoad = value;
    }
  }

  bool m_error = false;
  public bool Error
  {
    get
    {
      return m_error;
    }
    set
    {
      m_error = value;
    }
  }

  bool m_conflict = false;
  public bool Conflict
  {
    get
    {
      return m_conflict;
    }
    set
    {
      m_conflict = value;
    }
  }

  bool m_missing = false;
  public bool Missing
  {
    get
    {
      return m_missing;
    }
    set
    {
      m_missing = value;
    }
  }

  public string BundlePath
  {
    get
    {
      // Empty when ModName is null or empty, otherwise for example "mod/mymod/" for a mod named
      // MyMod.
      return MakeAssetBundlePath(ModName);
    }
  }

  public bool CanReplaceExistingAssets
  {
    get
    {
      return true;
    }
  }

  public static string MakeAssetBundleName(string a_modName, string a_bundleName)
  {
    // Plain concatenation: ("MyMod", "walls") gives "mod/mymod/walls"; with no mod name the bundle
    // name comes back unchanged.
    return MakeAssetBundlePath(a_modName) + a_bundleName;
  }

  public static string MakeAssetBundlePath(string a_modName)
  {
    if (string.IsNullOrEmpty(a_modName))
    {
      return string.Empty;
    }
    else
    {
      // Lowercasing makes the path the same however the name is capitalised, and the trailing
      // slash lets bundle names be appended directly.
      return "mod/" + a_modName.ToLower() + "/";
    }
  }

  public void AddWarning<T>(AssetManager.AssetLoadWarningType a_warningType, IAssetQuery<T> a_assetLibrary, string a_assetKey, IAsset a_asset, IAsset a_otherAsset) where T : UnityEngine.Object, IAsset
  {
    switch (a_warningType)
    {
      case AssetManager.AssetLoadWarningType.Error:
      {
        Debug.LogError("Asset added to library without a key : " + (a_asset as UnityEngine.Object), a_asset as UnityEngine.Object);
        // Only logs and sets the flag; nothing is thrown here, so the warning does not stop the
        // load.
        m_error = true;
      }
      break;
              
      case AssetManager.AssetLoadWarningType.Conflict:
      {
        // A duplicate key is reported only when the asset already in the library isn't bookmarked;
        // a clash with a bookmarked asset is neither logged nor flagged.
        if (!a_assetLibrary.IsBookmarked(a_otherAsset))
        {
          Debug.LogError("Duplicate asset in library : " + a_assetKey + " - " + (a_asset  as UnityEngine.Object) + " and  " + (a_otherAsset as UnityEngine.Object), a_asset as UnityEngine.Object);
          m_conflict = true;
        }
      }
      break;
      
      default:
      {
        // Any warning type other than Error and Conflict throws NotSupportedException.
        throw new System.NotSupportedException();
      }
    }
  }
}
