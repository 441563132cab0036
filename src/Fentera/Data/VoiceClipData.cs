using System;

namespace Fentera.Data
{
    // Which line of a voice clip plays next, saved in the profile so that lines are not repeated across runs.
    [Serializable]
    public class VoiceClipData
    {
        public string ClipId;
        public int Index;
    }
}
