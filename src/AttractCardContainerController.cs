/*
 * Seeds each newly added card particle with its card's current world position and rotation before
 * the base handling runs.
 */
using UnityEngine;

public class AttractCardContainerController : CardParticleContainerController
{
	protected override void OnCardAdded(ref Fentera.Particles.CardParticle a_particle, Card a_card)
	{
		a_particle.Position = a_card.transform.position;
		a_particle.Rotation = a_card.transform.rotation;

		base.OnCardAdded(ref a_particle, a_card);
	}
}
