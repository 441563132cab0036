namespace Fentera.Particles.Forces
{
	// Which way an orbiting card faces: towards the centre, away from it, or either at random.
	public enum CardNormal
	{
		FaceIn,
		FaceOut,
		/// <summary>
		/// Facing is left to chance instead of fixed.
		/// </summary>
		Random,
	}
}
