/*
 * Lays out the shard pieces of one shard type in a ring and animates them. Init creates one Shard
 * for each unit of the type's CurrentProgress under m_animationTransform, and ArrangeSlices places
 * them on a circle of radius m_shardDistance, spaced 360 / ShardsPerToken degrees apart. Show and
 * Hide tween the pieces out from and back to the manager's hide position. AddSlice flies a new
 * piece into slot 0. ConvertToToken runs ConnectShards, which gathers, expands and collapses the
 * pieces, and it waits until m_combineAnimation is cleared. The IEnumerator methods are coroutines
 * and must be run through StartCoroutine or yielded from one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShardGroup : MonoBehaviour
{
	[SerializeField]
	private Transform               m_animationTransform;

	/// <summary>
	/// Ring radius in local units; GetSlicePosition multiplies it by a_distanceMod, so
	/// ConnectShards' factor of 7 spreads the pieces seven times wider.
	/// </summary>
	[SerializeField]
	private float                   m_shardDistance         = 0.005f;

	[SerializeField]
	private Transform               m_combineNode;

	[SerializeField]
	private Transform               m_effectsNode;

	[Header( "Shard Connection" )]
	[SerializeField]
	private float                   m_shardConnectionTime   	= 0.3f;

	[SerializeField]
	private float                   m_shardConnectionEndWaitTime   = 0.3f;


	[Header( "Shard Appearance Lerp" )]
	[SerializeField]
	private float                   m_shardLerpDuration         = 0.5f;

	/// <summary>
	/// Stagger between the pieces' tweens in Show and Hide; piece i starts i times this value after
	/// the first.
	/// </summary>
	[SerializeField]
	private float                   m_shardLerpDelay            = 0.25f;

	[SerializeField]
	private GoEaseType              m_shardLerpEaseIn   = GoEaseType.QuadOut;

	[SerializeField]
	private GoEaseType              m_shardLerpEaseOut  = GoEaseType.QuadIn;

	/// <summary>
	/// Index 0 is slot 0 of the ring; AddSlice inserts new pieces here, which moves the existing
	/// pieces one index up in the list.
	/// </summary>
	private List< Shard >           m_shardSlices;

	private string                  m_shardId;
	/// <summary>
	/// The angle step, set by ArrangeSlices and ShowShards and read by GetSlicePosition; until one
	/// of them runs it is 0, and every slot maps to (distance, 0, 0).
	/// </summary>
	private float                   m_anglePerShard;
	private float                   m_anglePerShardDeg;

	private MotionController        m_tokenMotionController;

	private AnimatedProp            m_animatedProp;

	/// <summary>
	/// Set by ConvertToToken and cleared either by ConnectShards or by the "ShardCombineVanish"
	/// animation event, whichever comes first.
	/// </summary>
	private bool                    m_combineAnimation;


	#region Properties
	public MotionController         MotionController
	{
		get { return m_tokenMotionController; }
		set { m_tokenMotionController = value; }
	}

	public AnimatedProp         Prop
	{
		get { return m_animatedProp; }
	}

	public string           Id
	{
		get { return m_shardId; }
	}
	#endregion

	/// <summary>
	/// Instantiates the prefab under a_parent, applies the type's effect set when it has one, adds
	/// a MotionController, and calls Init. The prefab must carry an AnimatedProp because Init
	/// fetches one and later methods use it without a null check.
	/// </summary>
	public static ShardGroup        BuildShardGroup( ShardGroup a_groupPrefab, ShardType a_shardType, Transform a_parent )
	{
		ShardGroup shardGroup   = ObjectUtils.Instantiate( a_groupPrefab, a_parent, true );
		shardGroup.name         = "ShardGroup (" + a_shardType.name + ")";

		if( a_shardType.EffectSet != null )
		{
			shardGroup.GetComponent< AnimatedProp >().SetEffectSet( a_shardType.EffectSet );
		}

		shardGroup.MotionController = shardGroup.gameObject.AddComponent< MotionController >();
		shardGroup.Init( a_shardType.Id );

		return( shardGroup );
	}

	public void                         Init( string a_shardId )
	{
		m_shardId       = a_shardId;
		m_shardSlices   = new List< Shard >();
		m_animatedProp  = GetComponent< AnimatedProp >();

		ShardType shardType = ShardManager.Instance.GetShardType( m_shardId );

		// One piece for each unit of progress; with CurrentProgress 3, pieces 0, 1 and 2 are
		// built.
		for( int i = 0; i < shardType.CurrentProgress; ++i )
		{
			Shard shardSlice = Shard.Build( shardType, i );
			// Passing false keeps the new piece's local values, so it starts at the animation root
			// until ArrangeSlices moves it.
			shardSlice.transform.SetParent( m_animationTransform, false );
			m_shardSlices.Add( shardSlice );
		}

		Debug.Log( "[ShardGroup] Initialising Group " + a_shardId + " - " + shardType.CurrentProgress );

		ArrangeSlices( 0 );
		AlignEmpty();
	}

	/// <summary>
	/// Destroys every piece's GameObject and empties the list; the group itself and its angle
	/// fields are left as they are.
	/// </summary>
	public void                     Clear()
	{
		foreach( Shard slice in m_shardSlices )
		{
			ObjectUtils.Destroy( slice.gameObject );
		}

		m_shardSlices.Clear();
	}

	private void                    ArrangeSlices( int a_offset )
	{
		ShardType shardType			= ShardManager.Instance.GetShardType( m_shardId );
		// The step is negative; with 4 shards per token it is -90 degrees, so slot 1 lies at -90
		// degrees on the circle.
		m_anglePerShardDeg      	= -( 360 / shardType.ShardsPerToken );
		m_anglePerShard         	= m_anglePerShardDeg * Mathf.Deg2Rad;

		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			int index               = a_offset + i;
			// With a -90 degree step, index 1 gives an angle of 90 and a z rotation of 90 - 90 =
			// 0, at position (0, -distance, 0).
			float angle             = 0 - m_anglePerShardDeg * index;

			// Running tweens are stopped first; otherwise a Show or Hide tween still in progress
			// would move the piece away from the position set next.
			Go.killAllTweensWithTarget( m_shardSlices[ i ].transform );

			m_shardSlices[ i ].transform.localPosition = GetSlicePosition( index );
			m_shardSlices[ i ].transform.localRotation = Quaternion.Euler( 0, 0, angle - 90 );
		}
	}

	/// <summary>
	/// Moves every piece to the hide position and tweens it to ring slot i + 1, starting piece i
	/// after i × m_shardLerpDelay. It returns the time to wait: with 3 pieces, a duration of 0.5
	/// and a delay of 0.25 it returns 0.5 + 3 × 0.25 = 1.25, while the last tween ends at 1.0.
	/// </summary>
	private float                   ShowShards()
	{
		ShardType shardType     = ShardManager.Instance.GetShardType( m_shardId );
		m_anglePerShardDeg      = -( 360 / shardType.ShardsPerToken );
		m_anglePerShard         = m_anglePerShardDeg * Mathf.Deg2Rad;

		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			int index               = 1 + i;
			float angle             = m_anglePerShardDeg * index;

			// Setting the world position places each piece at the shared start point, and the
			// localPosition tween runs from there to the ring.
			m_shardSlices[ i ].transform.position = ShardManager.Instance.GroupHidePosition.transform.position;
			m_shardSlices[ i ].transform.localRotation = Quaternion.Euler( 0, 0, angle - 90 );

			Go.to( m_shardSlices[ i ].transform, m_shardLerpDuration, new GoTweenConfig().localPosition( GetSlicePosition( index ) ).setEaseType( m_shardLerpEaseIn ).setDelay( (float)i * m_shardLerpDelay ) );
		}

		return( m_shardLerpDuration + (float)m_shardSlices.Count * m_shardLerpDelay );
	}

	/// <summary>
	/// Tweens every piece back to the hide position in reverse order, last piece first. With 3
	/// pieces, a delay of 0.25 and a duration of 0.5 it returns 2 × 0.25 + 0.5 = 1.0, the moment
	/// the final tween ends.
	/// </summary>
	private float                   HideShards()
	{
		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			float delay = (float)( m_shardSlices.Count - 1 - i ) * m_shardLerpDelay;

			Go.to( m_shardSlices[ i ].transform, m_shardLerpDuration, new GoTweenConfig().position( ShardManager.Instance.GroupHidePosition.transform.position ).setEaseType( m_shardLerpEaseOut ).setDelay( delay ) );
		}

		return( (float)( m_shardSlices.Count - 1 ) * m_shardLerpDelay + m_shardLerpDuration );
	}

	/// <summary>
	/// Sets the group's local rotation to Euler (0, 0, 90) by passing the identity rotation to
	/// GetRotation.
	/// </summary>
	private void                    AlignEmpty()
	{
		ShardType shardType     = ShardManager.Instance.GetShardType( m_shardId );
		int shardsToken         = shardType.CurrentProgress;

		transform.localRotation   = GetRotation(Quaternion.identity);
	}

	/// <summary>
	/// Returns a point on the XY circle at angle step × index with radius a_distanceMod ×
	/// m_shardDistance. With a step of -90 degrees, index 2 and a distance of 0.005, the angle is
	/// -180 and the point is (-0.005, 0, 0).
	/// </summary>
	private Vector3                 GetSlicePosition( int a_sliceIndex, float a_distanceMod = 1 )
	{
		float distance  = a_distanceMod * m_shardDistance;

		return( new Vector3( Mathf.Cos( m_anglePerShard * (float)a_sliceIndex ) * distance, Mathf.Sin( m_anglePerShard * (float)a_sliceIndex ) * distance, 0 ) );
	}

	/// <summary>
	/// Fires the "new_shard" effect, flies the piece along the "shards_addslice" path to slot 0 in
	/// world space, and only then puts it at the front of the list. The other pieces are not
	/// rearranged here.
	/// </summary>
	public IEnumerator              AddSlice( Shard a_shardSlice )
	{
		m_animatedProp.TriggerEffect( "new_shard" );
		// Passing true keeps the piece's world pose, so its flight starts from wherever it
		// currently is.
		a_shardSlice.transform.SetParent( m_animationTransform, true );

		Vector3 position        = transform.TransformPoint( GetSlicePosition( 0 ) );
		Quaternion rotation     = transform.rotation * Quaternion.Euler( 0, 0, -90 );

		yield return StartCoroutine( AnimateShard( a_shardSlice, position, rotation, "shards_addslice", m_shardConnectionTime, 0f ) );

		m_shardSlices.Insert( 0, a_shardSlice );

		// Avoid instant replace at the end of connection animation
		yield return new WaitForSeconds( m_shardConnectionEndWaitTime );
	}
	
	//make sure the rotation is 90 degree off as it is a child obeject. 
	public Quaternion				GetRotation( Quaternion a_targetWorldPosition )
	{
		// Keeps the x and y Euler angles of the given rotation and replaces z with 90; the
		// identity rotation becomes (0, 0, 90).
		Vector3 eulerAngle = a_targetWorldPosition.eulerAngles;
		return Quaternion.Euler (eulerAngle.x, eulerAngle.y, 90);
	}

	/// <summary>
	/// Builds a MotionTarget that keeps the piece's current scale and uses the flight path
	/// CardManager returns for a_flightPath, hands it to the piece's MotionController, and polls
	/// once per frame until HasTarget turns false. If the controller never clears its target, this
	/// coroutine never ends.
	/// </summary>
	private IEnumerator             AnimateShard( Shard a_shardSlice, Vector3 a_position, Quaternion a_rotation, string a_flightPath, float a_duration, float a_delay )
	{
		MotionTarget target     = new MotionTarget();
		target.ToPosition       = a_position;
		target.ToRotation       = a_rotation;
		target.ToScale          = a_shardSlice.transform.localScale;
		target.Transform        = a_shardSlice.transform;
		target.Duration         = a_duration;
		target.FlightPath       = CardManager.Instance.GetCardFlightPath( a_flightPath );
		target.Delay            = a_delay;

		a_shardSlice.MotionController.SetTarget( target );

		while( a_shardSlice.MotionController.HasTarget == true )
		{
			yield return null;
		}
	}

	/// <summary>
	/// a_tokenInstance is not read. ConnectShards runs as its own coroutine while this one waits on
	/// the flag, so the "ShardCombineVanish" event can end the wait early even though ConnectShards
	/// keeps running.
	/// </summary>
	public IEnumerator              ConvertToToken( Token a_tokenInstance )
	{
		m_combineAnimation = true;
		StartCoroutine( ConnectShards() );

		while( m_combineAnimation == true )
		{
			yield return null;
		}

		m_animatedProp.PlayAnimation( "ShardGroupIdle" );
	}

	/// <summary>
	/// Moves the combine and effects nodes to the combine position and spreads the pieces to seven
	/// times the ring radius around it over 1 s, each 0.2 s after the previous one. It then starts
	/// each piece's "activate_start" effect 0.2 s apart, then the group's own, collapses the pieces
	/// onto the centre over 0.5 s, clears the flag, and stops each piece's effect.
	/// </summary>
	private IEnumerator             ConnectShards()
	{
		m_animatedProp.TriggerEffect( "pre_activate" );

		m_combineNode.transform.position    = ShardManager.Instance.GroupCombinePosition.position;
		m_effectsNode.transform.position    = ShardManager.Instance.GroupCombinePosition.position;

		// The combine position is converted into this group's local space so it can serve as the
		// centre for the localPosition tweens below.
		Vector3 combinationNode     = transform.InverseTransformPoint( ShardManager.Instance.GroupCombinePosition.position );

		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			Shard slice         = m_shardSlices[ i ];
			Vector3 position    = combinationNode + GetSlicePosition( i, 7 );

			Go.to( slice.transform, 1.0f, new GoTweenConfig().localPosition( position ).setDelay( (float)i * 0.2f ).setEaseType( GoEaseType.QuadInOut ) );
		}

		yield return new WaitForSeconds( 0.8f );

		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			Shard slice         = m_shardSlices[ i ];
			slice.AnimatedProp.TriggerEffect( "activate_start" );

			yield return new WaitForSeconds( 0.2f );
		}

		m_animatedProp.TriggerEffect( "activate_start" );

		yield return new WaitForSeconds( 0.5f );

		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			Shard slice         = m_shardSlices[ i ];
			// A distance factor of 0 puts every piece exactly on the combination point.
			Vector3 position    = combinationNode + GetSlicePosition( i, 0 );
			slice.AnimatedProp.Animator.SetTrigger( "idle" );

			Go.to( slice.transform, 0.5f, new GoTweenConfig().localPosition( position ).setEaseType( GoEaseType.BackOut ) );
		}

		yield return new WaitForSeconds( 0.5f );

		m_combineAnimation  = false;

		for( int i = 0; i < m_shardSlices.Count; ++i )
		{
			Shard slice         = m_shardSlices[ i ];

			slice.AnimatedProp.TriggerEffect( "activate_stop" );
		}
	}

	public void                     StopActivate()
	{
		m_animatedProp.TriggerEffect( "activate_stop" );
	}

	/// <summary>
	/// Responds only to events whose string parameter is "ShardCombineVanish", which ends the
	/// ConvertToToken wait and stops the group's activate effect; any other string is ignored.
	/// </summary>
	private void                    OnAnimationEvent( AnimatorEvents a_animatorEvents, AnimationEvent a_event )
	{
		switch( a_event.stringParameter )
		{
			case "ShardCombineVanish":
				m_combineAnimation	= false;
				m_animatedProp.TriggerEffect( "activate_stop" );
				break;
		}
	}

	/// <summary>
	/// The animation root is turned on before the tweens start so the pieces are visible as they
	/// move out. The wait uses the time ShowShards returns.
	/// </summary>
	public IEnumerator              Show()
	{
		m_animationTransform.gameObject.SetActive( true );
		
		foreach( Shard shard in m_shardSlices )
		{
			shard.AnimatedProp.Animator.SetTrigger( "shard_hover" );
		}
		
		float delay = ShowShards();

		yield return new WaitForSeconds( delay );
	}

	/// <summary>
	/// The root is turned off only after the full Hide time, so the return tweens play out before
	/// the pieces disappear.
	/// </summary>
	public IEnumerator              Hide()
	{
		float totalTime = HideShards();

		yield return new WaitForSeconds( totalTime );

		foreach( Shard shard in m_shardSlices )
		{
			shard.AnimatedProp.Animator.SetTrigger( "idle" );
		}
		
		m_animationTransform.gameObject.SetActive( false );
	}

	/// <summary>
	/// Turns the root off at once, with no tween and no "idle" trigger; the pieces keep their
	/// current positions.
	/// </summary>
	public void                     QuickHide()
	{
		m_animationTransform.gameObject.SetActive( false );
	}

	/// <summary>
	/// Runs only in play mode, because the shard id and ShardManager are only available then. It
	/// draws, in group space, a yellow line to each filled slot from 0 to CurrentProgress - 1 and a
	/// green line to the next free slot.
	/// </summary>
	private void                    OnDrawGizmosSelected()
	{
		if( Application.isPlaying )
		{
			Gizmos.matrix           = transform.localToWorldMatrix;

			ShardType shardType     = ShardManager.Instance.GetShardType( m_shardId );
			int shardsToken         = shardType.CurrentProgress;

			for( int i = 0; i < shardsToken; ++i )
			{
				Gizmos.color = Color.yellow;
				Gizmos.DrawLine( Vector3.zero, GetSlicePosition( i ) );
			}

			Gizmos.color = Color.green;
			Gizmos.DrawLine( Vector3.zero, GetSlicePosition( shardsToken ) );
		}
	}
}
