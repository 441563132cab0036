using System.Collections;
using UnityEngine;

/// <summary>
/// A voice line: its clips, priority and audio source, played and stopped as one.
/// </summary>
public interface IVoiceClip
{
    AudioSource Audio { get; }
    bool IsPlaying { get; }
    string Id { get; }
    float Delay { get; }
    float TimeLeft { get; }
    VoiceClip.Clip[] Clips { get; set; }
    VoiceClip.Priority ClipPriority { get; }
    /// <summary>
    /// Matches Component.transform, so a MonoBehaviour implements it without extra code, and this
    /// also covers the owner's position.
    /// </summary>
    Transform transform { get; }

    void Evaluate();
    IEnumerator Play();
    void Stop();
    void LoadFromProfile();
}
