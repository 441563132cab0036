/*
 * Spawns one ChallengeMapMarker per map location under this object and shows only the marker for
 * the challenge map's current target.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMapMarkerManager : MonoBehaviour
{
	[SerializeField] private ChallengeMapMarker m_markerPrefab = null;
	[SerializeField] private ChallengeMapLocations m_challengeMapLocations = null;

	private List<ChallengeMapMarker> m_markers = new List<ChallengeMapMarker>();

	private void OnEnable()
	{
		// Markers are built and OnTargetSet subscribed only on the first enable; later enables
		// reuse them.
		if (m_markers.Count == 0)
		{
			ChallengeMap challengeMap = ChallengeMap.Instance;
			foreach (ChallengeMapLocation mapLocation in m_challengeMapLocations.AllLocations)
			{
				ChallengeMapMarker marker = ObjectUtils.Instantiate(m_markerPrefab, transform, true);
				marker.Set(mapLocation);
				m_markers.Add(marker);
			}

			challengeMap.OnTargetSet += OnTargetSet;
		}
	}

	private void OnTargetSet(string a_target)
	{
		for (int i = 0; i < m_markers.Count; i++)
		{
			ChallengeMapMarker marker = m_markers[i];
			// A marker shows only if its location is unlocked and its card id equals the target;
			// every other marker hides, including when the target is null or empty.
			if (marker.Location.IsUnlocked && marker.Location.CardPrefab.CardData.Id == a_target)
			{
				marker.Show();
			}
			else
			{
				marker.Hide();
			}
		}
	}

	private void OnDisable()
	{
		// Hides all markers so none stays raised while the manager is disabled.
		for (int i = 0; i < m_markers.Count; i++)
		{
			m_markers[i].Hide();
		}
	}
}
