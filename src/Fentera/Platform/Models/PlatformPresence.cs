using System;
using System.Collections.Generic;

namespace Fentera.Platform.Models
{
    /// <summary>
    /// The rich presence a challenge shows on the platform: its string, and the messages per language code built from it.
    /// </summary>
    [Serializable]
    public class PlatformPresence
    {
        public VariableString String = new VariableString();

        /// <summary>
        /// Not serialized, so these are null after deserialization until filled again.
        /// </summary>
        [NonSerialized]
        public Dictionary<string, string> PresenceMessages;

        [NonSerialized]
        public string LanguageCodePs4;
    }
}
