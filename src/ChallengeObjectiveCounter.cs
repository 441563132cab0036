/*
 * Listens for challenge initialisation and drives a Transition's auto show and hide from whether a
 * challenge is stored. It also handles a challenge that already exists when it wakes, so a counter
 * created after initialisation is still set up.
 */
using UnityEngine;

public class ChallengeObjectiveCounter : MonoBehaviour
{
	[SerializeField] private UILabel m_label;
    [SerializeField] private Transition m_transition;

    private Challenge m_challenge;

    private void Awake()
    {
        // Subscribes before checking the current instance, so a challenge initialised after this
        // point is still received.
        Challenge.OnChallengeInit += OnChallengeInit;
        if (Challenge.Instance)
        {
            OnChallengeInit(Challenge.Instance);
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes from the static event so a destroyed counter is not called back.
        Challenge.OnChallengeInit -= OnChallengeInit;
    }

    private void Update()
    {

    }

    private void OnChallengeInit(Challenge a_challenge)
    {
        a_challenge = null;
        SetChallenge(a_challenge);
    }

    private void SetChallenge(Challenge a_challenge)
    {
        m_challenge = a_challenge;

        if (m_challenge != null)
        {
            m_transition.SetAutoShow();
        }
        else
        {
            m_transition.SetAutoHide(false);
        }
    }
}
