/*
 * Fallback platform layer with no online services: sign-in and sign-out report success at once,
 * and the player profile is read, written and deleted as one local file. Store, achievement,
 * presence, leaderboard and statistic calls do nothing. The Async methods run synchronously and
 * raise their result event before returning, with a success flag and, on failure, the exception
 * message, so listeners must subscribe beforehand. Awake publishes the instance and marks the
 * platform initialized.
 */
using System;
using System.IO;
using Fentera.Data;
using Fentera.Platform.Models;
using Fentera.Settings.Models;
using UnityEngine;

namespace Fentera.Platform
{
	public class DefaultPlatform : MonoBehaviour, IPlatform, IGlobalSingleton
	{
		public static DefaultPlatform Instance { get; private set; }
		public bool HasInstance { get { return Instance != null; } }

		public event PlatformUserDelegate OnSignIn;
		public event PlatformUserDelegate OnSignOut;
		public event PlatformProfileDelegate OnProfileDeleted;
		public event PlatformProfileDelegate OnProfileLoaded;
		public event PlatformProfileDelegate OnProfileSaved;
		/// <summary>
		/// Empty accessors discard every subscription, so this event never fires.
		/// </summary>
		public event PlatformAdditionalContentDelegate OnAdditionalContentUpdated { add { } remove { } }

		public event PlatformFocusDelegate OnApplicationFocusChanged;

		public bool PlatformInitialized { get; private set; }

		public bool PerformingAsyncIO { get; private set; }

		public void SignIn()
		{
			if(OnSignIn != null)
			{
				OnSignIn(true, null);
			}
		}

		public void SignOut()
		{
			if(OnSignOut != null)
			{
				OnSignOut(true, null);
			}
		}

		public void LoadProfileAsync()
		{
			ProfileCollectionData profileData = null;
			try
			{
				string profilePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
				byte[] profileBinary = ProfileUtils.LoadFromPath(profilePath);

				profileData = ProfileUtils.ReadProfileCollectionData(profileBinary);
			}
			catch(Exception exception)
			{
				// Ignorable exceptions skip the log but are still reported to listeners as a
				// failure.
				if (!(exception is IgnorableException))
				{
					Debug.LogException(exception);
				}

				profileData = null;

				if (OnProfileLoaded != null)
				{
					OnProfileLoaded(false, exception.Message, null);
				}
			}

			// One of the two events fires per call, unless the reader returns null without
			// throwing, in which case none does.
			if(profileData != null && OnProfileLoaded != null)
			{
				OnProfileLoaded(true, null, profileData);
			}
		}

		public void SaveProfileAsync(ProfileCollectionData a_data)
		{
			Debug.LogFormat("Saving ProfileCollection. {0} Slots Total", a_data.Slots.Count);
			bool saveSuccess = false;
			try
			{
				string profilePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
				
				// OpenOrCreate keeps old contents, so SetLength cuts off leftover bytes when the
				// new data is shorter than the previous file.
				using (FileStream stream = new FileStream(profilePath, FileMode.OpenOrCreate))
				{
					DataUtils.Serialize(stream, a_data);
					stream.SetLength(stream.Position);
				}
				saveSuccess = true;
			}
			catch(Exception exception)
			{
				if (!(exception is IgnorableException))
				{
					Debug.LogException(exception);
				}

				saveSuccess = false;

				if (OnProfileSaved != null)
				{
					OnProfileSaved(false, exception.Message, null);
				}
			}

			if (saveSuccess && OnProfileSaved != null)
			{
				OnProfileSaved(true, null, a_data);
			}
		}

		public void DeleteProfileAsync(bool a_useNativeDialogIfPossible)
		{
			string profilePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
			bool deleteSucess = false;

			try
			{
				// A missing file counts as a successful delete.
				if(File.Exists(profilePath))
				{
					File.Delete(profilePath);
				}

				deleteSucess = true;
			}
			catch(Exception exception)
			{
				if (!(exception is IgnorableException))
				{
					Debug.LogException(exception);
				}

				deleteSucess = false;

				if (OnProfileDeleted != null)
				{
					OnProfileDeleted(false, exception.Message, null);
				}
			}

			if (deleteSucess && OnProfileDeleted != null)
			{
				OnProfileDeleted(true, null, null);
			}
		}

		public void SetCurrentPresence(PlatformPresence a_presence)
		{
		}

		public void RemoveCurrentPresence()
		{
		}

		public bool IsAdditionalContentAvailable(PlatformAdditionalContent a_additionalContent)
		{
			return false;
		}

		public void OpenStoreToProduct(PlatformAdditionalContent a_additionalContent)
		{
		}

		public void ViewAdditionalContent(PlatformAdditionalContent a_additionalContent)
		{
		}

		public void UnlockAchievement(Achievement a_achievement)
		{
		}

		public void SetAchievementProgress(Achievement a_achievement, int a_percent)
		{
		}

		public bool HasLeaderboard { get { return false; } }

		public void SetScore(string a_challengeId, string a_companionId, int a_score, int a_bestCompanionFreeScore)
		{
		}

		public void OpenLeaderboard(string a_challengeId, string a_companionId)
		{
		}

		public void SetStatisticInt(string a_name, int a_value)
		{
		}

		public TextLanguage GetTextLanguage()
		{
			// Maps the operating system language reported by Unity to a text language.
			return LanguageManager.SystemLanguageToTextLanguage(Application.systemLanguage);
		}

		void Awake()
		{
			// The most recently awakened instance wins; OnDestroy clears the reference again.
			Instance = this;
			PlatformInitialized = true;
		}

		void OnDestroy()
		{
			Instance = null;
		}

		/// <summary>
		/// Forwards Unity's focus change to listeners, passing whether the application now has
		/// focus.
		/// </summary>
		void OnApplicationFocus(bool a_hasFocus)
		{
			if(OnApplicationFocusChanged != null)
			{
				OnApplicationFocusChanged(a_hasFocus);
			}
		}
	}
}
