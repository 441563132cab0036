using System.Text;

namespace Fentera.UI
{
    /// <summary>
    /// Text helpers for the debug windows.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Makes a code name readable: "m_totalAllocatedMemory" or "TotalAllocatedMemory" gives "Total Allocated Memory".
        /// </summary>
        public static string NicifyVariableName( string a_name )
        {
            if ( a_name.StartsWith( "m_" ) )
                a_name = a_name.Substring( 2 );
            a_name = a_name.TrimStart( '_' );

            StringBuilder builder = new StringBuilder( a_name.Length + 8 );
            for ( int i = 0; i < a_name.Length; i++ )
            {
                char c = a_name[i];
                if ( i > 0 && char.IsUpper( c ) )
                {
                    char previous = a_name[i - 1];
                    bool nextIsLower = i + 1 < a_name.Length && char.IsLower( a_name[i + 1] );
                    // A new word: after a lower case letter or digit, or the last capital of an acronym
                    if ( char.IsLower( previous ) || char.IsDigit( previous ) || ( char.IsUpper( previous ) && nextIsLower ) )
                        builder.Append( ' ' );
                }
                builder.Append( i == 0 ? char.ToUpperInvariant( c ) : c );
            }
            return builder.ToString();
        }
    }
}
