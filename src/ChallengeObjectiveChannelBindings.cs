/*
 * Exposes the current challenge's first ten objective channels as named properties, Channel0
 * through Channel9, so they can be reached by property name through reflection. Each getter reads
 * Challenge.Instance on every access, so it always reflects whichever challenge is current at that
 * moment.
 */
using System.Reflection;
using UnityEngine;

public class ChallengeObjectiveChannelBindings : MonoBehaviour
{
    public ObjectiveChannel Channel0 { get { return Challenge.Instance.ObjectiveChannels[0]; } }
    public ObjectiveChannel Channel1 { get { return Challenge.Instance.ObjectiveChannels[1]; } }
    public ObjectiveChannel Channel2 { get { return Challenge.Instance.ObjectiveChannels[2]; } }
    public ObjectiveChannel Channel3 { get { return Challenge.Instance.ObjectiveChannels[3]; } }
    public ObjectiveChannel Channel4 { get { return Challenge.Instance.ObjectiveChannels[4]; } }
    public ObjectiveChannel Channel5 { get { return Challenge.Instance.ObjectiveChannels[5]; } }
    public ObjectiveChannel Channel6 { get { return Challenge.Instance.ObjectiveChannels[6]; } }
    public ObjectiveChannel Channel7 { get { return Challenge.Instance.ObjectiveChannels[7]; } }
    public ObjectiveChannel Channel8 { get { return Challenge.Instance.ObjectiveChannels[8]; } }
    public ObjectiveChannel Channel9 { get { return Challenge.Instance.ObjectiveChannels[9]; } }

    public static PropertyInfo GetChannelProperty(int a_index)
    {
        // Builds the property name from the index; GetProperty returns null for any index outside
        // 0 to 9, since no such property exists.
        return typeof(ChallengeObjectiveChannelBindings).GetProperty(string.Format("Channel{0}", a_index), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }
}
