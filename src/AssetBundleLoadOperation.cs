using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A load from the asset bundles: an enumerator that runs until the load is done.
/// </summary>
public abstract class AssetBundleLoadOperation : IEnumerator
{
    /// <summary>
    /// Always null, so a coroutine yielding this operation waits frame by frame.
    /// </summary>
    public object Current { get { return null; } }

    public bool MoveNext()
    {
        // True while not done, which keeps the yielding coroutine waiting.
        return !IsDone();
    }

    public void Reset()
    {
    }

    public abstract bool IsDone();

    // Whether a loaded scene is let become active; only scene loads have one
    public virtual bool AllowSceneActivation { get { return true; } set { } }
}

/// <summary>
/// The load of one asset; answers the asset once done (null if no bundle holds it).
/// </summary>
public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    private Object m_asset;
    /// <summary>
    /// The frame is taken when the operation is constructed.
    /// </summary>
    private int m_frame = Time.frameCount;

    public AssetBundleLoadAssetOperation(Object a_asset)
    {
        m_asset = a_asset;
    }

    // Done on a later frame, as a bundle's async load is: a coroutine that waits on it yields at least once
    public override bool IsDone()
    {
        return Time.frameCount > m_frame;
    }

    public T GetAsset<T>() where T : Object
    {
        // Null when no asset was found or it is not a T.
        return m_asset as T;
    }
}

/// <summary>
/// The load of every asset of a type in one bundle.
/// </summary>
public class AssetBundleLoadAllAssetsOperation : AssetBundleLoadOperation
{
    private Object[] m_assets;

    public AssetBundleLoadAllAssetsOperation(Object[] a_assets)
    {
        m_assets = a_assets;
    }

    public override bool IsDone()
    {
        // The assets are gathered before construction, so this load is done at once.
        return true;
    }

    public T[] GetAllAssets<T>() where T : Object
    {
        // Entries that are not of type T are dropped.
        return m_assets.OfType<T>().ToArray();
    }
}

/// <summary>
/// The load of a scene; done once the scene manager has loaded it.
/// </summary>
public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
{
    private AsyncOperation m_request;

    public AssetBundleLoadLevelOperation(string a_levelName, bool a_isAdditive, bool a_allowSceneActivation)
    {
        m_request = SceneManager.LoadSceneAsync(a_levelName, a_isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        // A null request means the scene could not be loaded. The operation then counts as done,
        // with activation off.
        if (m_request != null)
        {
            m_request.allowSceneActivation = a_allowSceneActivation;
        }
    }

    public AsyncOperation Request { get { return m_request; } }

    public override bool AllowSceneActivation
    {
        get { return m_request != null && m_request.allowSceneActivation; }
        set
        {
            if (m_request != null)
            {
                m_request.allowSceneActivation = value;
            }
        }
    }

    public override bool IsDone()
    {
        // While activation is held back, isDone stays false, so a coroutine waiting on this
        // operation waits until activation is allowed.
        return m_request == null || m_request.isDone;
    }
}
