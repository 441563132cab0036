using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // Named values saved with a profile, a profile collection or a card, in the manner of PlayerPrefs: ints,
    // floats and strings, each kind under keys of its own; a key not set reads as 0 or the empty string.
    [Serializable]
    public class KeyData
    {
        public Dictionary<string, int> Ints = new Dictionary<string, int>();
        public Dictionary<string, float> Floats = new Dictionary<string, float>();
        public Dictionary<string, string> Strings = new Dictionary<string, string>();

        /// <summary>
        /// The default applies only to a missing key; a key set to 0 still reads 0. A null key
        /// throws, as with any Dictionary.
        /// </summary>
        public int GetInt(string a_key, int a_defaultValue = 0)
        {
            int value;
            return Ints.TryGetValue(a_key, out value) ? value : a_defaultValue;
        }

        public float GetFloat(string a_key, float a_defaultValue = 0f)
        {
            float value;
            return Floats.TryGetValue(a_key, out value) ? value : a_defaultValue;
        }

        public string GetString(string a_key, string a_defaultValue = "")
        {
            string value;
            return Strings.TryGetValue(a_key, out value) ? value : a_defaultValue;
        }

        public void SetInt(string a_key, int a_value)
        {
            // Overwrites any value under the key; the other kinds keep theirs, so one key can hold
            // an int and a string at once.
            Ints[a_key] = a_value;
        }

        public void SetFloat(string a_key, float a_value)
        {
            Floats[a_key] = a_value;
        }

        public void SetString(string a_key, string a_value)
        {
            Strings[a_key] = a_value;
        }

        /// <summary>
        /// Each Has*Key looks only at its own kind; HasKey looks at all three.
        /// </summary>
        public bool HasIntKey(string a_key)
        {
            return Ints.ContainsKey(a_key);
        }

        public bool HasStringKey(string a_key)
        {
            return Strings.ContainsKey(a_key);
        }

        // Whether a value of any kind is kept under the key.
        public bool HasKey(string a_key)
        {
            return Ints.ContainsKey(a_key) || Floats.ContainsKey(a_key) || Strings.ContainsKey(a_key);
        }

        /// <summary>
        /// Deleting a key that isn't there does nothing.
        /// </summary>
        public void DeleteIntKey(string a_key)
        {
            Ints.Remove(a_key);
        }

        public void DeleteFloatKey(string a_key)
        {
            Floats.Remove(a_key);
        }
    }
}
