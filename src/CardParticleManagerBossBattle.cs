/*
 * Moves one shared list of objects between four card particle controllers for the end of the boss
 * battle: orbit, structure, bad-ending orbit and throne orbit. Awake registers each controller's
 * force with its particle world. It also hooks each controller's added-object event so a new
 * particle starts at its object's pose. Init must be given the object list before any orbit or
 * send method runs, because they all read it. SendObjectsToPoint also keeps the structure force on
 * a target transform every frame.
 */
using UnityEngine;
using Fentera.Particles.Forces;
using System.Collections.Generic;
using System.Collections;
using Fentera.Particles;

/// <summary>
/// Manages all card particle controllers used in the end of the boss battle.
/// </summary>
public class CardParticleManagerBossBattle : MonoBehaviour
{
	[System.Serializable]
	public class CardParticleData
	{
		public CardParticleObjectController controller;
		public CardParticleBaseForce force;
	}

	[SerializeField]
	private CardParticleData m_orbit, m_structure, m_orbitBadEnd, m_orbitThrone;

	[SerializeField]
	private Collider m_collider;

	private List<GameObject> m_objects;

	private Coroutine m_followTargetTransform;

	private void Awake()
	{
		this.m_orbit.controller.CardParticleWorld.Add( this.m_orbit.force );
		this.m_orbit.controller.OnObjectAddedEvent += OnObjectAddedToController;

		this.m_structure.controller.CardParticleWorld.Add( this.m_structure.force );
		this.m_structure.controller.OnObjectAddedEvent += OnObjectAddedToController;

		this.m_orbitBadEnd.controller.CardParticleWorld.Add( this.m_orbitBadEnd.force );
		this.m_orbitBadEnd.controller.OnObjectAddedEvent += OnObjectAddedToController;

		this.m_orbitThrone.controller.CardParticleWorld.Add( this.m_orbitThrone.force );
		this.m_orbitThrone.controller.OnObjectAddedEvent += OnObjectAddedToController;
	}

	// Stores the objects and respawns the orbit and structure particles
	public void Init( List<GameObject> a_objects )
	{
		this.m_objects = a_objects;
		this.m_orbit.controller.CardParticleWorld.RespawnAllParticles();
		this.m_structure.controller.CardParticleWorld.RespawnAllParticles();
	}

	public void OrbitObjects( bool a_goodEnding )
	{
		// The good ending uses the normal orbit, which SendObjectsToPoint transfers from. The
		// bad-ending orbit is the source for SendObjectsToOrbitThrone.
		var orbit = a_goodEnding ? m_orbit : m_orbitBadEnd;
		for ( int i = 0; i < m_objects.Count; i++ )
		{
			orbit.controller.AddObject( m_objects[ i ] );
		}
	}

	public void SendObjectsToPoint( Transform a_target )
	{
		// Stops the earlier follow coroutine so that only one coroutine drives the structure force
		// after repeated calls.
		if ( m_followTargetTransform != null )
		{
			StopCoroutine( m_followTargetTransform );
		}

		this.m_structure.force.transform.SetPositionAndRotation( a_target.position, a_target.rotation );
		m_followTargetTransform = StartCoroutine( MatchTransforms(this.m_structure.force.transform, a_target) );

		for ( int i = 0; i < this.m_objects.Count; i++ )
		{
			// Transfer carries each particle's velocity over, so objects keep moving into the
			// structure instead of starting from rest.
			CardParticleObjectController.Transfer( m_objects[ i ], m_orbit.controller, m_structure.controller );
		}
	}

	public void SendObjectsToOrbitThrone()
	{
		for (int i = 0; i < this.m_objects.Count; i++)
		{
			CardParticleObjectController.Transfer(m_objects[i], m_orbitBadEnd.controller, m_orbitThrone.controller);
		}
	}

	private IEnumerator MatchTransforms( Transform a_source, Transform a_target )
	{
		// Loops forever, copying the target pose once per frame. In this class only the
		// StopCoroutine in SendObjectsToPoint ends it.
		while( true )
		{
			a_source.SetPositionAndRotation( a_target.position, a_target.rotation );
			yield return null;
		}
	}

	public void SendObjectsToOrbit()
	{
		for ( int i = 0; i < this.m_objects.Count; i++ )
		{
			CardParticleObjectController.Transfer( m_objects[ i ], m_structure.controller, m_orbit.controller );
		}
	}

	/// <summary>
	/// Seeds the new particle at the object's current pose so the object does not jump when the
	/// controller starts driving it.
	/// </summary>
	private void OnObjectAddedToController( ref CardParticle a_particle, GameObject a_object )
	{
		a_particle.Position = a_object.transform.position;
		a_particle.Rotation = a_object.transform.rotation;
	}

	private void OnTriggerEnter( Collider a_collider )
	{
	}
}
