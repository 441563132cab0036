/*
 * Links to a Spice either as a live instance, found by instance id among created spices, or as a
 * library asset through the base link. Set picks the form, and Resolve, Equals and GetHashCode use
 * the instance id first or alongside the base data, so a link made from a live spice resolves to
 * that object while it exists.
 */
using UnityEngine;
using System;

using NodeCanvas.Framework;

[Serializable]
public class SpiceLink : AssetLink<Spice>, IAgentComponent
{
	public string m_instanceId;

	public SpiceLink() : base()
	{
	    
	}

	public SpiceLink(Spice a_spice) : base()
	{
		Set(a_spice);
	}

	public override Type Type
	{
		get
		{
			return typeof(Spice);
		}
	}

	public override IAssetQuery<Spice> AssetLibrary
	{
		get
		{
			return AssetManager.Instance.Spices;
		}
	}

	public string InstanceId
	{
		get
		{
			return m_instanceId;
		}

		set
		{
			m_instanceId = value;
		}
	}

	/// <summary>
	/// A spice whose instance id isn't in the live list, such as one not yet registered by Create,
	/// is stored as a plain asset link instead.
	/// </summary>
	public override void Set(Spice a_spice)
	{
		if (a_spice != null)
		{
			Spice instanceSpice = Spice.GetSpiceInstanceByInstanceId(a_spice.InstanceId);

			if (instanceSpice != null)
			{
				// Instance found, use it rather than creating a new one from the Asset
				m_instanceId = instanceSpice.InstanceId;
				m_id = instanceSpice.Id;
				m_assetGuid = null;
				return;
			}
		}
		// No instance found, use AssetLink

		m_instanceId = null;

		base.Set(a_spice);
	}
	public override Spice Resolve()
	{
	    if (!string.IsNullOrEmpty(m_instanceId))
	    {
            return Spice.GetSpiceInstanceByInstanceId(m_instanceId);
	    }
        
	    return base.Resolve();
    }

    public override bool Equals(AssetLink a_other)
    {
      SpiceLink spiceLink = a_other as SpiceLink;
      
      return base.Equals(a_other) && 
             m_instanceId == spiceLink.m_instanceId; 
    }
	
    public override bool Equals(object a_obj)
    {
      if (ReferenceEquals(this, null) ||
          a_obj == null)
      {
        return Equals(this, a_obj);
      }
         
      SpiceLink spiceLink = a_obj as SpiceLink;
         
      if (spiceLink == null)
      {
        return false;
      }
         
      return Equals(spiceLink);
    }
    
    public override int GetHashCode()
    {
      int hashCode = base.GetHashCode();
      
      // A null instance id hashes as an empty string, so null and empty ids give equal hashes.
      hashCode = (hashCode * 31) + (m_instanceId ?? String.Empty).GetHashCode();      
      
      return hashCode;
    }

    public Component Component
    {
        get
        {
            Component resolved = Resolve();
            return resolved;
        }
    }
}
