/*
 * Binds a list of GameObjects, index for index, to particles in a card particle world. Each frame
 * Update copies the position and rotation of particle i onto object i. AddObject appends an object
 * and a particle together, and the added-object event may adjust the particle before it is written
 * back. Transfer moves an object between controllers and keeps its velocity.
 */
using Fentera.Particles;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of objects to be transfered to a card particle forces
/// </summary>
public class CardParticleObjectController : MonoBehaviour
{
	public delegate void ParticleObjectDelegate( ref CardParticle a_particle, GameObject a_object );

	[SerializeField]
	private CardParticleWorld m_cardParticleWorld;

	public ParticleObjectDelegate OnObjectAddedEvent;

	private List<GameObject> m_objects = new List<GameObject>();

	public CardParticleWorld CardParticleWorld { get { return m_cardParticleWorld; } }
	public List<GameObject> Objects { get { return m_objects; } }

	private void Update()
	{
		// Requires at least as many particles as objects, since the same index is used in both.
		for (int i = 0; i < this.m_objects.Count; i++)
		{
			this.m_objects[i].transform.SetPositionAndRotation(this.m_cardParticleWorld.Particles[i].Position,
				this.m_cardParticleWorld.Particles[i].Rotation);
		}
	}

	public static void Transfer( GameObject a_object, CardParticleObjectController a_from, CardParticleObjectController a_to )
	{
		var from = a_from.RemoveObject( a_object );
		var to = a_to.AddObject( a_object );

		to.Velocity = from.Velocity;
		// The adjusted particle is written back to the last slot, which is where AddObject placed
		// the new object's particle.
		a_to.m_cardParticleWorld.Particles[ a_to.m_objects.Count - 1 ] = to;
	}

	public CardParticle AddObject( GameObject a_object )
	{
		m_objects.Add( a_object );
		m_cardParticleWorld.AddParticle();

		var particle = m_cardParticleWorld.Particles[ m_objects.Count - 1 ];
		OnObjectAdded( ref particle, a_object );
		m_cardParticleWorld.Particles[m_objects.Count-1] = particle;

		return particle;
	}

	protected virtual void OnObjectAdded( ref CardParticle a_particle, GameObject a_object )
	{
		if (OnObjectAddedEvent != null)
		{
			OnObjectAddedEvent.Invoke( ref a_particle, a_object );
		}
	}

	public CardParticle RemoveObject( GameObject a_object )
	{
		var particle = m_cardParticleWorld.RemoveParticle();
		m_objects.RemoveRef( a_object );
		return particle;
	}
}
