/*
 * Plays music through a stack of sound sets and a ring of SoundGroup channels. Push adds a set on
 * top, and Replace clears the stack first. Both, and a Pop of the top entry, crossfade from the
 * old top to the new one onto the next channel in the ring. When a set is covered, the outgoing
 * channel's state and any pending next-track delay are saved into its stack entry, so popping back
 * to it resumes it. Sets that neither loop nor play once schedule NextTrack, which waits for the
 * clip to end and crossfades the same entry onto the other channel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MusicManager : MonoBehaviour, IGlobalSingleton
{
    private static MusicManager m_instance;

    /// <summary>
    /// Channels are used in turn; each crossfade moves to the next index and wraps, so with two
    /// channels playback alternates between them.
    /// </summary>
    [SerializeField] private SoundGroup[] m_channels;

    ///Time for automatic cross fades. (e.g. when the next song should play.
    [SerializeField] private float m_crossFadeTime;

    /// Debug the stack contents
    [SerializeField] private bool m_debugStack;

    /// <summary>
    /// Index of the channel fading in or playing, advanced at the start of every crossfade.
    /// </summary>
    private int m_currentChannel;

    //Coroutine handles
    private Coroutine m_crossFade;
    private Coroutine m_nextTrack;

    /// <summary>
    /// Unscaled time at which the pending next track is due, or -1 when no delay applies. CrossFade
    /// turns it into a relative remainder for the covered entry.
    /// </summary>
    private float m_nextTrackDelayRemaining;

    /// <summary>
    /// One stack level holds the set and, once it is covered, the saved channel state and the
    /// seconds left before its next track (-1 when none).
    /// </summary>
    private class StackEntry
    {
        public SoundSet soundSet;
        public SoundGroup.SoundGroupState state;
        public float nextTrackDelayRemaining = -1;
    }

    private List<StackEntry> m_musicStack = new List<StackEntry>();

    public static MusicManager Instance
    {
        get { return m_instance; }
    }

    public SoundGroup CurrentChannel
    {
        get { return m_channels[m_currentChannel]; }
    }

    public SoundSet CurrentMusic
    {
        // Null when the stack is empty.
        get { return m_musicStack.Count > 0 ? m_musicStack[m_musicStack.Count - 1].soundSet : null; }
    }

    //Back of the stack
    private StackEntry Current
    {
        get { return m_musicStack.Count > 0 ? m_musicStack[m_musicStack.Count - 1] : null; }
    }


    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    ///Handle the behaviour of transitioning from one piece of music to another.
    private IEnumerator CrossFade(StackEntry a_lastStack, StackEntry a_nextStack, bool a_nextTrack)
    {
        // A user-driven transition cancels the pending track change; it is rescheduled at the end
        // if the incoming set needs it.
        if (!a_nextTrack && m_nextTrack != null)
        {
            //If not an auto-transition to the next track, stop the routine and restart later if needed.
            StopCoroutine(m_nextTrack);
            m_nextTrack = null;
        }

        MusicSet lastMusicSet = a_lastStack == null ? null : a_lastStack.soundSet as MusicSet;
        MusicSet nextMusicSet = a_nextStack == null ? null : a_nextStack.soundSet as MusicSet;
                
        // Sets that are not MusicSets use the manager's crossfade time and full volume.
        float fadeOutTime = lastMusicSet == null ? m_crossFadeTime : lastMusicSet.FadeOutTime;
        float fadeInTime = nextMusicSet == null ? m_crossFadeTime : nextMusicSet.FadeInTime;

        float lastVolume = lastMusicSet == null ? 1 : lastMusicSet.Volume;
        float targetVolume = nextMusicSet == null ? 1 : nextMusicSet.Volume;

        float nextTrackDelay = nextMusicSet == null ? 0 : nextMusicSet.NextTrackDelay;

        SoundGroup lastChannel = m_channels[m_currentChannel];
        // With two channels, index 0 becomes 1, and the next crossfade makes it 0 again.
        m_currentChannel++;
        m_currentChannel %= m_channels.Length;
        SoundGroup nextChannel = m_channels[m_currentChannel];

        if (a_nextStack != null)
        {
            // A covered entry being restored gets its saved channel state back and, if some delay
            // was left, uses that as its next-track delay.
            if (a_nextStack.state != null && !a_nextTrack)
            {
                nextChannel.State = a_nextStack.state;
                if (a_nextStack.nextTrackDelayRemaining > 0)
                {
                    nextTrackDelay = a_nextStack.nextTrackDelayRemaining;
                }
            }
            else
            {
                //New track
                nextChannel.SoundSet = a_nextStack.soundSet;
                //Ensure the state is erased.
                a_nextStack.state = null;
            }
        }
        // The mixer group changes only when the set supplies one; otherwise the channel keeps its
        // previous group.
        if (nextMusicSet != null && nextMusicSet.MixerGroup != null)
        {
            nextChannel.Group = nextMusicSet.MixerGroup;
        }

        SoundGroup channelIn = nextChannel;
        SoundGroup channelOut = lastChannel;

        // The incoming channel starts silent and is raised by the loop below.
        channelIn.Volume = 0;
        channelIn.Play();

        float inTimeRemaining = fadeInTime;
        float outTimeRemaining = fadeOutTime;

		// Reciprocal of the fade time, or 0 for a zero fade, which makes that side jump straight
		// to its end volume. For example, a 3 s fade-in with 1.5 s left gives (1 - 1.5/3), half
		// the target volume.
		float ooFadeInTime = fadeInTime == 0 ? 0 : 1 / fadeInTime;
		float ooFadeOutTime = fadeOutTime == 0 ? 0 : 1 / fadeOutTime;
		
        //Fade
        while (inTimeRemaining > 0 || outTimeRemaining > 0)
        {
            yield return null;

            // Unscaled time keeps fades running while the time scale is 0. A zero delta falls back
            // to about 1/30 s so the loop still ends.
            float dt = Time.unscaledDeltaTime > 0 ? Time.unscaledDeltaTime : 0.033333335f;

            inTimeRemaining = Mathf.Max(0, inTimeRemaining - dt);
            outTimeRemaining = Mathf.Max(0, outTimeRemaining - dt);

            channelIn.Volume = ((1 - inTimeRemaining * ooFadeInTime) * targetVolume);
            channelOut.Volume = ((outTimeRemaining * ooFadeOutTime) * lastVolume);

            // Saved every frame so the covered entry keeps the latest playback state even if a
            // newer crossfade stops this one.
            if (a_lastStack != null && !a_nextTrack)
            {	
				a_lastStack.state = channelOut.State;
                a_lastStack.nextTrackDelayRemaining = m_nextTrackDelayRemaining - Time.unscaledTime;
            }
        }
        channelIn.Volume = targetVolume;
        channelOut.Volume = 0;

        if (a_lastStack != null && !a_nextTrack)
        {
            a_lastStack.state = channelOut.State;
            a_lastStack.nextTrackDelayRemaining = m_nextTrackDelayRemaining - Time.unscaledTime;
        }

        // The outgoing channel is cleared so it is empty when the ring comes back to it.
        channelOut.Stop();
        channelOut.Clear();

        if (a_nextStack != null && a_nextStack.soundSet != null)
        {
            bool canLoop = a_nextStack.soundSet.CanLoop;
            // A set that neither loops nor plays once gets its next track scheduled, fading with
            // this set's fade-out time.
            if (!canLoop && !a_nextStack.soundSet.Once)
            {
                float delayTime = nextMusicSet == null ? m_crossFadeTime : nextMusicSet.FadeOutTime;
                m_nextTrack = StartCoroutine(NextTrack(delayTime, nextTrackDelay));
            }
            nextChannel.Loop = canLoop;
        }
        else
        {
            // No incoming set means no pending track change.
            m_nextTrackDelayRemaining = -1;
        }
    }

    public bool HasInstance
    {
        get { return Instance != null; }
    }

    ///Start playing a piece of music. Cross fades into it.
    public void Replace(SoundSet a_music)
    {
        Push(a_music, true);
    }

    ///Add a piece of music to the stack. Optionally clear the existing stack.
    public void Push(SoundSet a_music, bool a_replace = false)
    {
        // Captured before any clear so that Replace still fades out the previous top.
        StackEntry last = Current;

        if (a_replace)
        {
            m_musicStack.Clear();
        }

        StackEntry next = new StackEntry()
        {
            soundSet = a_music
        };
        m_musicStack.Add(next);

        // The newer request wins: the running crossfade is stopped, and the new one starts from
        // the channel it had switched to.
        if (m_crossFade != null)
        {
            //The last command cancels this one out.
            StopCoroutine(m_crossFade);
            m_crossFade = null;
        }
        m_crossFade = StartCoroutine(CrossFade(last, next, false));
    }

    ///Remove a particular piece of music from the stack.
    public void Pop(SoundSet a_music)
    {
        // Searches from the top, so with duplicates the highest entry is removed.
        int index = m_musicStack.FindLastIndex(s => s.soundSet == a_music);
        if (index < 0)
        {
            //The specified track no longer in the stack.
            return;
        }

        StackEntry oldCurrent = Current;
        bool wasInFront = index == m_musicStack.Count - 1;
        m_musicStack.RemoveAt(index);
        // Removing a covered entry needs no audio change. Only losing the top triggers a crossfade
        // to the new top, or to nothing if the stack is now empty.
        if (wasInFront)
        {
            StackEntry newCurrent = Current;
            if (m_crossFade != null)
            {
                StopCoroutine(m_crossFade);
                m_crossFade = null;
            }

            m_crossFade = StartCoroutine(CrossFade(oldCurrent, newCurrent, false));
        }
    }

    ///Start the next track.
    private IEnumerator NextTrack(float a_fadeOutTime, float a_nextTrackDelay)
    {
        // Without a clip nothing is scheduled.
        if (CurrentChannel.HasClip)
        {
            float delayTime = CurrentChannel.ClipRemaining;
            // With a delay, it waits for the clip end plus the delay and records when that is due.
            // Without one, it starts early by the fade-out time so the fade overlaps the end; for
            // example, 120 s left and a 3 s fade-out waits 117 s.
            if (a_nextTrackDelay > 0)
            {
                delayTime += a_nextTrackDelay;
                m_nextTrackDelayRemaining = Time.unscaledTime + a_nextTrackDelay;
            }
            else
            {
                delayTime -= a_fadeOutTime;
                m_nextTrackDelayRemaining = -1;
            }

            if (m_debugStack)
            {
                Debug.Log("wait next track " + delayTime + " remaining " + CurrentChannel.ClipRemaining + " current track " + CurrentChannel.ClipName);
            }
            yield return new WaitForSecondsRealtime(delayTime);
            // Runs the crossfade inside this coroutine with nextTrack set, so the same entry
            // starts fresh on the other channel and may schedule the track after it.
            yield return CrossFade(Current, Current, true);
        }
    }
};
