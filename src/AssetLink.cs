/*
 * Stores a serializable reference to an IAsset as an id plus an asset guid, comparing and hashing
 * links by both strings. The generic subclass turns the stored id and guid back into an asset
 * through its AssetLibrary query. The extension methods map whole sequences of links to assets and
 * of assets to new links.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class used for targeted deserialization of IAssets.
/// Will serialize the id and asset guid of an IAsset.
/// </summary>
[Serializable]
public abstract class AssetLink : IEquatable<AssetLink>
{
    public string m_id;
    public string m_assetGuid;

    protected AssetLink()
    {
    }

    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }
    public string AssetGuid
    {
        get { return m_assetGuid; }
        set { m_assetGuid = value; }
    }

    /// <summary>
    /// Only the id is checked, so a link with a guid but no id still counts as null.
    /// </summary>
    public virtual bool IsNull { get { return string.IsNullOrEmpty(m_id); } }

    public override string ToString()
    {
        return m_id;
    }

    /// <summary>
    /// Only the id is written and the guid is left as it was. Unity's overloaded comparison also
    /// treats a destroyed object as null here.
    /// </summary>
    public void SetObject(UnityEngine.Object a_object)
    {
        if (a_object != null)
            m_id = (a_object as IAsset).AssetId;
        else
            m_id = null;
    }

    public abstract Type Type { get; }

    public virtual bool Equals(AssetLink a_other)
    {
        // Links with equal id and guid strings are equal under ordinal comparison, and a null
        // operand falls back to object.Equals.
        if ((object)this == null || (object)a_other == null)
            return object.Equals(this, a_other);

        if (m_id == a_other.m_id && m_assetGuid == a_other.m_assetGuid)
            return true;
        return false;
    }

    public override bool Equals(object a_obj)
    {
        if ((object)this == null || a_obj == null)
            return object.Equals(this, a_obj);

        AssetLink asset = a_obj as AssetLink;
        if(asset == null)
            return false;
        return Equals(asset);
    }

    public override int GetHashCode()
    {
        int result = 19;
        // Null strings hash as empty ones, and the values are combined with the 19 and 31
        // multiplier pattern.
        result = result * 31 + (m_id ?? string.Empty).GetHashCode();
        result = result * 31 + (m_assetGuid ?? string.Empty).GetHashCode();
        return result;
    }

    public static bool operator ==(AssetLink a_lhs, AssetLink a_rhs)
    {
        // Casting to object compares raw references, so these operators don't call themselves
        // again.
        if ((object)a_lhs == null || (object)a_rhs == null)
            return object.Equals(a_lhs, a_rhs);
        return a_lhs.Equals(a_rhs);
    }

    public static bool operator !=(AssetLink a_lhs, AssetLink a_rhs)
    {
        if ((object)a_lhs == null || (object)a_rhs == null)
            return !object.Equals(a_lhs, a_rhs);
        return !a_lhs.Equals(a_rhs);
    }
}

[Serializable]
public abstract class AssetLink<T> : AssetLink where T : UnityEngine.Object, IAsset
{
    protected AssetLink()
    {
    }

    public abstract IAssetQuery<T> AssetLibrary { get; }

    public virtual void Set(T a_asset)
    {
        SetObject(a_asset);
    }

    public virtual T Resolve()
    {
        // ReferenceEquals checks only for a true null reference, so Unity's overloaded equality
        // isn't used for the manager.
        if (ReferenceEquals(AssetManager.Instance, null))
            return null;
        return AssetLibrary.Get(Id, AssetGuid);
    }

    public bool LinksTo(T a_asset)
    {
        // Resolves on each call and compares with Unity's equality on T.
        return Resolve() == a_asset;
    }
}

public static class AssetLinkEnumerableExtensions
{
    /// <summary>
    /// Resolve a collection of asset links to a collection of assets.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T2> Resolve<T1, T2>(this System.Collections.Generic.IEnumerable<T1> enumerable) where T1 : AssetLink<T2> where T2 : UnityEngine.Object, IAsset
    {
        // Null links become null assets, and Select runs lazily, so links resolve only as the
        // result is enumerated.
        return enumerable.Select<T1, T2>(c => c != null ? c.Resolve() : null);
    }

    /// <summary>
    /// Link an enumerable of assets into a new enumerable of asset links.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T2> Link<T1, T2>(this System.Collections.Generic.IEnumerable<T1> enumerable) where T1 : UnityEngine.Object, IAsset where T2 : AssetLink<T1>, new()
    {
        // Each asset gets a fresh link whose id comes through Set, with the guid left at its
        // default.
        return enumerable.Select<T1, T2>(c => { T2 link = new T2(); link.Set(c); return link; });
    }
}
