/*
 * Declares what the game asks of a platform through whichever implementation PlatformLocator
 * returns. Sign-in and the profile operations return nothing, so their outcome comes back through
 * the events: each event carries a success flag and a message, and the profile events also carry
 * the profile data.
 */
using Fentera.Data;
using Fentera.Platform.Models;

namespace Fentera.Platform
{
    /// <summary>
    /// A platform the game runs on: sign-in, profile storage, presence, additional content, achievements and leaderboards.
    /// </summary>
    public interface IPlatform
    {
        bool PlatformInitialized { get; }
        bool PerformingAsyncIO { get; }

        event PlatformUserDelegate OnSignIn;
        event PlatformUserDelegate OnSignOut;

        event PlatformProfileDelegate OnProfileDeleted;
        event PlatformProfileDelegate OnProfileLoaded;
        event PlatformProfileDelegate OnProfileSaved;
        event PlatformFocusDelegate OnApplicationFocusChanged;
        /// <summary>
        /// The event has no arguments, so a listener must call IsAdditionalContentAvailable again
        /// to learn what changed.
        /// </summary>
        event PlatformAdditionalContentDelegate OnAdditionalContentUpdated;

        void SignIn();
        void SignOut();

        void LoadProfileAsync();
        void SaveProfileAsync( ProfileCollectionData a_data );
        void DeleteProfileAsync( bool a_useNativeDialogIfPossible );

        /// <summary>
        /// PresenceMessages and LanguageCodePs4 are not serialized with the presence, so they hold
        /// only what is set at run time.
        /// </summary>
        void SetCurrentPresence( PlatformPresence a_presence );
        void RemoveCurrentPresence();

        /// <summary>
        /// Content is named by a PlatformAdditionalContent, whose one field is a Steam DLC app id.
        /// </summary>
        bool IsAdditionalContentAvailable( PlatformAdditionalContent a_additionalContent );
        void OpenStoreToProduct( PlatformAdditionalContent a_additionalContent );

        void UnlockAchievement( Achievement a_achievement );
        void SetAchievementProgress( Achievement a_achievement, int a_percent );

        void SetScore( string a_challengeId, string a_companionId, int a_score, int a_bestCompanionFreeScore );

        TextLanguage GetTextLanguage();
    }
}
