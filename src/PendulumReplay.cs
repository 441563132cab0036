// How a replayed pendulum is made harder: Pendulum.Replay adds the offsets while it is set and takes them off again.
public struct PendulumReplay
{
    /// <summary>
    /// Added to the difficulty tier; the time offset is added to the swing time.
    /// </summary>
    public int DifficultyOffset;
    public float TimeOffset;
}
