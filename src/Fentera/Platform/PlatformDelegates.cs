/*
 * Signatures of IPlatform's events: results carry a success flag and a message, and profile
 * results also carry the profile collection.
 */
using Fentera.Data;

namespace Fentera.Platform
{
    public delegate void PlatformUserDelegate( bool a_successful, string a_message );
    public delegate void PlatformProfileDelegate( bool a_successful, string a_message, ProfileCollectionData a_data );
    public delegate void PlatformFocusDelegate( bool a_hasFocus );
    public delegate void PlatformAdditionalContentDelegate();
}
