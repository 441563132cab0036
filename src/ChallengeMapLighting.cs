/*
 * Keeps the map light's cookie and intensity in step with the highest available challenge tier,
 * reacting to the challenge map's state updates and to the unlock sequence's prepare and complete
 * events. On a state update and before unlocks it shows the previous tier's cookie; on completion
 * it blends to the current tier and replays the intensity tween only when the tier changed.
 */
using UnityEngine;

public class ChallengeMapLighting : MonoBehaviour
{
	[SerializeField]
	private MapBoardCookieManager m_cookieManager;

	[SerializeField]
	private TweenLightIntensity m_lightIntensityTween;
	[SerializeField]
	private float m_lightingBlendTime = 1f;

	public float LightIntensity
	{
		get { return m_cookieManager.Light.intensity; }
		set { m_cookieManager.Light.intensity = value; }
	}

	private void Start()
	{
		ChallengeMap.Instance.OnUpdateState += OnChallengeMapUpdateState;
		ChallengeMap.Instance.UnlockSequence.OnPrepareUnlocks += OnPrepareUnlocks;
		ChallengeMap.Instance.UnlockSequence.OnComplete_Lighting += OnComplete;
	}

	/// <summary>
	/// A tier without a lighting map blends to a null cookie over the same blend time.
	/// </summary>
	private void BlendToTier(ChallengeTier a_tier)
	{
		if (a_tier.HasLightingMap)
		{
			m_cookieManager.BlendToCookie(a_tier.MapLightingCookie, m_lightingBlendTime);
		}
		else
		{
			m_cookieManager.BlendToCookie(null, m_lightingBlendTime);
		}
	}

	private void OnChallengeMapUpdateState(Fentera.Data.ChallengeResultData a_lastChallengeResult, ChallengeMap.StateData a_mapState)
	{
		BlendToTier(a_mapState.LastHighestAvailableTier);
	}

	/// <summary>
	/// Sets the cookie at once with no blend, and leaves it unchanged when the tier has no lighting
	/// map.
	/// </summary>
	private void OnPrepareUnlocks(ChallengeMap.StateData a_stateData)
	{
		if (a_stateData.LastHighestAvailableTier.HasLightingMap)
		{
			m_cookieManager.SetCookie(a_stateData.LastHighestAvailableTier.MapLightingCookie);
		}
	}

	private void OnComplete(ChallengeMap.StateData a_stateData)
	{
		ChallengeTier curTier = ChallengeManager.Instance.ChallengeSet.GetHighestAvailableTier(ProfileManager.Instance.Profile.ChallengeData);

		// intensity tween
		if (a_stateData.LastHighestAvailableTier != curTier)
		{
			m_lightIntensityTween.ResetToBeginning();
			m_lightIntensityTween.PlayForward();
		}

		BlendToTier(curTier);
	}
}
