using UnityEngine;

namespace Fentera.UI
{
    /// <summary>
    /// A labelled level line drawn across a debug graph.
    /// </summary>
    public struct GraphLevelLabel
    {
        public string Label;
        /// <summary>
        /// Level is in the graph's own units: seconds for frame time, MB for memory.
        /// </summary>
        public float Level;
        public Color Color;

        /// <summary>
        /// The colour defaults to white.
        /// </summary>
        public GraphLevelLabel( string a_label, float a_level )
            : this( a_label, a_level, Color.white )
        {
        }

        public GraphLevelLabel( string a_label, float a_level, Color a_color )
        {
            Label = a_label;
            Level = a_level;
            Color = a_color;
        }
    }
}
