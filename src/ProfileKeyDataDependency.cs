/*
 * Activates or deactivates this GameObject from an integer flag in the profile's key data, falling
 * back to m_defaultToEnabled when the key is absent. It re-evaluates after every profile save. If
 * no profile is loaded yet at Start, it also evaluates once on the first load.
 */
using UnityEngine;
using System;

public class ProfileKeyDataDependency : MonoBehaviour
{
	[SerializeField]
	private string m_valueKey = "SETTING_ENABLED";
	
	[SerializeField]
	private bool m_defaultToEnabled = true;

	void Start()
	{
		ProfileManager.Instance.OnSaveComplete += AssessDependency;

		// assess straight away
		if (ProfileManager.Instance.Profile != null)
		{
			AssessDependency();
		}
		else
		{
			// or wait for profile to load
			Action onLoadCompletedHander = null;
			// The variable is declared before it is assigned so the lambda can remove itself,
			// which makes the load handler run only once.
			onLoadCompletedHander = () =>
			{
				ProfileManager.Instance.OnLoadComplete -= onLoadCompletedHander;
				AssessDependency();
			};
			ProfileManager.Instance.OnLoadComplete += onLoadCompletedHander;
		}
	}
	
	private void OnDestroy()
	{
		if (ProfileManager.Instance)
		{
			ProfileManager.Instance.OnSaveComplete -= AssessDependency;
		}
	}

	private void AssessDependency()
	{
		if (!ProfileManager.Instance.Profile.KeyData.HasIntKey(m_valueKey))
		{
			gameObject.SetActive(m_defaultToEnabled);
			return;
		}

		// Any nonzero stored value activates the object and 0 deactivates it.
		bool enabled = Convert.ToBoolean(ProfileManager.Instance.Profile.KeyData.GetInt(m_valueKey, Convert.ToInt16(m_defaultToEnabled)));
		gameObject.SetActive(enabled);
	}
}
