/*
 * Holds a title label, a requirement label and a feature texture for other code to fill, and
 * clears both labels' text on Awake.
 */
using UnityEngine;

public class CompanionUnlockUIAttachment : UIAttachment
{
    [SerializeField] private UILabel m_titleLabel;
    [SerializeField] private UILabel m_requirementLabel;
    [SerializeField] private UITexture m_featureTexture;

    public UILabel TitleLabel
    {
        get { return m_titleLabel; }
    }

    public UILabel RequirementLabel
    {
        get { return m_requirementLabel; }
    }

    public UITexture FeatureTexture
    {
        get { return m_featureTexture; }
    }

    private void Awake()
    {
        m_titleLabel.text = string.Empty;
        m_requirementLabel.text = string.Empty;
    }
}
