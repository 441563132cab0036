using System.Text;

namespace Fentera.UI
{
    /// <summary>
    /// Text helpers for the debug windows.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Makes a code name readable: "TotalAllocatedMemory" gives "Total Allocated Memory".
        /// </summary>
        public static string NicifyVariableName( string a_name )
        {
            // Room for up to eight added spaces; a longer result just grows the builder. A null
            // name throws here.
            StringBuilder builder = new StringBuilder( a_name.Length + 8 );
            // Every capital after the first letter gets a space, so a run of capitals splits
            // letter by letter: "UIRoot" gives "U I Root".
            for ( int i = 0; i < a_name.Length; i++ )
            {
                // A new word at each capital
                if ( i > 0 && char.IsUpper( a_name[i] ) )
                    builder.Append( ' ' );
                builder.Append( a_name[i] );
            }
            return builder.ToString();
        }
    }
}
