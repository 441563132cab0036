/*
 * Stands in as an IPlatform that reports itself initialized and idle and finishes every call
 * before returning. Sign-in, sign-out, profile and presence calls log an error first. Sign-in and
 * sign-out then raise their events as successes. Profile load, save and delete raise theirs as
 * failures with a message. Store, achievement, leaderboard and statistic calls do nothing, and the
 * text language comes from the system setting.
 */
using UnityEngine;
using Fentera.Platform.Models;
using Fentera.Data;
using Fentera.Settings.Models;

namespace Fentera.Platform
{
    public class NullPlatform : IPlatform
    {
        /// <summary>
        /// Always true, so code waiting on platform initialization can go ahead at once.
        /// </summary>
        public bool PlatformInitialized { get { return true; } }
        /// <summary>
        /// Always false, because no call here leaves work running after it returns.
        /// </summary>
        public bool PerformingAsyncIO { get { return false; } }

        public event PlatformUserDelegate OnSignIn;
        public event PlatformUserDelegate OnSignOut;

        public event PlatformProfileDelegate OnProfileDeleted;
        public event PlatformProfileDelegate OnProfileLoaded;
        public event PlatformProfileDelegate OnProfileSaved;
        /// <summary>
        /// The empty add and remove accessors drop subscribers, so these two events never fire.
        /// </summary>
        public event PlatformFocusDelegate OnApplicationFocusChanged { add { } remove { } }
        public event PlatformAdditionalContentDelegate OnAdditionalContentUpdated { add { } remove { } }

        public void SignIn()
        {
            Debug.LogError("SignIn on NullPlatform");

            if ( OnSignIn != null )
            {
				// Reports success with a null user argument, so handlers must accept null there.
				OnSignIn( true, null );
			}
        }

        public void SignOut()
        {
            Debug.LogError("SignOut on NullPlatform");

            if ( OnSignOut != null )
            {
                OnSignOut( true, null );
            }
        }

        public void LoadProfileAsync()
        {
            Debug.LogError("LoadProfileAsync on NullPlatform");

            if ( OnProfileLoaded != null )
            {
                // Raised inside the call, so a handler subscribed after LoadProfileAsync returns
                // never sees this result.
                OnProfileLoaded( false, "Load failed. Null Platform.", null );
            }
        }

        public void SaveProfileAsync( ProfileCollectionData a_data )
        {
            Debug.LogError("SaveProfileAsync on NullPlatform");

            if ( OnProfileSaved != null )
            {
                // The passed profile data is not kept; the failure is reported at once.
                OnProfileSaved( false, "Save failed. Null Platform.", null );
            }
        }

        public void DeleteProfileAsync( bool a_useNativeDialogIfPossible )
        {
            Debug.LogError("DeleteProfileAsync on NullPlatform");

            if ( OnProfileDeleted != null )
            {
                OnProfileDeleted( false, "Delete failed. Null Platform.", null );
            }
        }

        public void SetCurrentPresence( PlatformPresence a_presence )
        {
            Debug.LogError( "SetCurrentPresence on NullPlatform");
        }

        public void RemoveCurrentPresence()
        {
            Debug.LogError("RemoveCurrentPresence on NullPlatform");
        }

        public bool IsAdditionalContentAvailable( PlatformAdditionalContent a_additionalContent )
        {
            // Returns false whatever content is asked about.
            return false;
        }

        public void OpenStoreToProduct( PlatformAdditionalContent a_additionalContent )
        {
        }

        public void UnlockAchievement( Achievement a_achievement )
        {

        }

        public void SetAchievementProgress( Achievement a_achievement, int a_percent )
        {

        }

        public bool HasLeaderboard { get { return false; } }
        public void SetScore( string a_challengeId, string a_companionId, int a_score, int a_bestCompanionFreeScore )
        {
        }
        public void OpenLeaderboard( string a_challengeId, string a_companionId )
        {
        }


        public void SetStatisticInt( string a_name, int a_value )
        {
        }

        public TextLanguage GetTextLanguage()
        {
            // Uses the operating system's language, mapped through LanguageManager.
            return LanguageManager.SystemLanguageToTextLanguage( Application.systemLanguage );
        }
    }
}
