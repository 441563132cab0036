using System.Collections.Generic;

/// <summary>
/// Something that holds voice clips.
/// </summary>
public interface IVoiceClipOwner
{
    /// <summary>
    /// May be empty; callers enumerate it without knowing the count.
    /// </summary>
    IEnumerable<IVoiceClip> VoiceClips { get; }
}
