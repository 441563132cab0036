/*
 * A single shard piece shown on the "3DUI" layer. Build creates its GameObject, adds a Shard and a
 * MotionController to it, and then calls Init. Init adds an AnimatedProp built from the shard
 * type's model and effect prefabs and sets its animator's "idle" trigger.
 */
using System;
using UnityEngine;

public class Shard : MonoBehaviour
{
	[Serializable]
	public class Data
	{
		public ShardTypeLink        a_shardTypeLink;
	}

	private AnimatedProp            m_animatedProp;
	private MotionController        m_tokenMotionController;


	#region Properties
	public MotionController         MotionController
	{
		get { return m_tokenMotionController; }
		set { m_tokenMotionController = value; }
	}

	public AnimatedProp             AnimatedProp
	{
		get { return m_animatedProp; }
	}
	#endregion

	public static Shard             Build( ShardType a_shardType, int a_index )
	{
		// The name combines the type name and index; for a type named "Fire" and index 2, the
		// object is named "Shard (Fire:2)".
		string objectName               = a_shardType.name + ":" + a_index;
		GameObject shardSliceDataObject = new GameObject( "Shard (" + objectName + ")" );
		shardSliceDataObject.layer      = LayerMask.NameToLayer( "3DUI" );

		Shard shardSlice                = shardSliceDataObject.AddComponent< Shard >();
		shardSlice.MotionController      = shardSliceDataObject.AddComponent< MotionController >();
		shardSlice.Init( a_shardType );

		return( shardSlice );
	}

	public void                     Init( ShardType a_shardType )
	{
		// Each call adds a new AnimatedProp component, so Init is called once, from Build.
		m_animatedProp      = gameObject.AddComponent< AnimatedProp >();
		m_animatedProp.Setup( a_shardType.ShardAppearance.ModelPrefab, a_shardType.ShardAppearance.EffectSetPrefab );
		m_animatedProp.Animator.SetTrigger( "idle" );
	}
}
