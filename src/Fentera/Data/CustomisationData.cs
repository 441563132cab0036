using System;

namespace Fentera.Data
{
    // The player's looks saved in the profile: the chosen option of each customisation type (an index), and
    // whether the player has set it yet (CustomisationHelper.SetCustomisationOption fills both).
    [Serializable]
    public class CustomisationData
    {
        /// <summary>
        /// Each option pairs with a Set flag, since 0 is both an index and the default; the flag
        /// tells a chosen 0 from none.
        /// </summary>
        public int Gender;
        public bool GenderSet;
        public int Ethnicity;
        public bool EthnicitySet;
        public int Style;
        public bool StyleSet;
        public int HairColour;
        public bool HairColourSet;
        public int Sigil;
        public bool SigilSet;
        public int Colour;
        public bool ColourSet;
        public int Warpaint;
        public bool WarpaintSet;
        public int WarpaintColour;
        public bool WarpaintColourSet;
    }
}
