/*
 * Shows a dice roll's target, optional result and remaining rolls on labels, and when the result
 * meets or beats the target plays an elastic punch scale on a win sprite and on the result label.
 * Awake records both transforms' starting scales so each Show can reset them before starting new
 * tweens. Tweens left from an earlier Show are destroyed first so they do not stack. Hide only
 * hands off to the panel's transition.
 */
using UnityEngine;
using Fentera;

public class DiceRollStatus : MonoBehaviour
{
    [SerializeField] private float m_winScaleAmount = 1.75f;
    [SerializeField] private float m_winSpriteTweenDuration = 2.0f;
    [SerializeField] private float m_winSpriteDelay = 0.3f;
    [SerializeField] private float m_resultScaleAmount = 1.25f;
    [SerializeField] private float m_resultSpriteTweenDuration = 1.0f;

    [SerializeField] private UILabel m_target;
    [SerializeField] private UILabel m_result;
    [SerializeField] private UILabel m_rollsRemaining;
    [SerializeField] private StringLink m_rollsRemainingText;
    [SerializeField] private Transition m_transition;
    [SerializeField] private UISprite m_winSprite;

    private DiceRoller m_diceRoller;
    private GoTween m_winSpriteTween;
    private GoTween m_resultTween;
    private Vector3 m_winSpriteDefaultScale;
    private Vector3 m_resultSpriteDefaultScale;

    private void Awake()
    {
        // Captured once here; Show restores these scales before each win tween, so a tween cut
        // short by destroy does not leave a transform at a partial scale.
        m_winSpriteDefaultScale = m_winSprite.transform.localScale;
        m_resultSpriteDefaultScale = m_result.transform.localScale;
    }

    public void Show( int a_target, int? a_result, int a_rollsRemaining )
    {
        if( m_winSpriteTween != null ) { m_winSpriteTween.destroy(); }
        if( m_resultTween != null ) { m_resultTween.destroy(); }

        m_transition.SetAutoShow();
        m_target.text = a_target.ToString();
        // A null result shows an empty label and, below, never counts as a win.
        m_result.text = a_result.HasValue ? a_result.Value.ToString() : string.Empty;
        UIUtils.SetLabelText( m_rollsRemaining, m_rollsRemainingText, a_rollsRemaining );

        // Ties win because of >=: with target 7, a result of 7 or 9 enables the sprite, while 6 or
        // null disables it.
        bool winSprite = a_result.HasValue && a_result.Value >= a_target ? true : false;
        m_winSprite.enabled = winSprite;
        if( winSprite )
        {
            m_winSprite.transform.localScale = m_winSpriteDefaultScale;
            m_result.transform.localScale = m_resultSpriteDefaultScale;

            GoTweenConfig config = new GoTweenConfig();
            config.scale( Vector3.one * m_winScaleAmount, false );
            config.setEaseType( GoEaseType.ElasticPunch );
            // The win sprite's punch starts after m_winSpriteDelay (0.3 s by default), while the
            // result label's punch below starts at once.
            config.setDelay( m_winSpriteDelay );
            m_winSpriteTween = Go.to( m_winSprite.transform, m_winSpriteTweenDuration, config );

            config = new GoTweenConfig();
            config.scale( Vector3.one * m_resultScaleAmount, false );
            config.setEaseType( GoEaseType.ElasticPunch );
            m_resultTween = Go.to( m_result.transform, m_resultSpriteTweenDuration, config );
        }
    }

    public void Hide()
    {
        m_transition.SetAutoHide( false );
    }
}
