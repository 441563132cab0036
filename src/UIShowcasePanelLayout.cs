/*
 * Fills a showcase layout's heading, body and heading texture from an item, then restarts its
 * tweens. A title or description given as a VariableString is kept in a field marked for variable
 * parsing and passed through BBParameter.SetBBFields before the labels are set. Other text goes
 * straight to the labels with the item's string libraries.
 */
using NodeCanvas.Framework;
using UnityEngine;
using Fentera.Settings;

public class UIShowcasePanelLayout : MonoBehaviour
{
    [SerializeField]
    private UILabel m_heading;

    [SerializeField]
    private UILabel m_body;

    [SerializeField]
    private UITexture m_headingTexture;

    [NodeCanvas.Framework.IncludeParseVariables]
    private VariableString m_title;

    [NodeCanvas.Framework.IncludeParseVariables]
    private VariableString m_description;

    public void Set(IShowcaseable a_showcaseable, ShowcaseTheme a_defaultTheme) {
        bool custom_title = false;
        bool custom_desc = false;

        // Test for blackboard params
        if (a_showcaseable.ShowcaseTitle is VariableString) {
            m_title = (VariableString)a_showcaseable.ShowcaseTitle;
            custom_title = true;
        }

        if (a_showcaseable.ShowcaseDescription is VariableString) {
            m_description = (VariableString)a_showcaseable.ShowcaseDescription;
            custom_desc = true;
        }

        // Update Blackboard
        if (custom_title || custom_desc) {
            // Runs only when at least one text was replaced by a VariableString held in this
            // component.
            BBParameter.SetBBFields(this, null, null);
        }

        // The cast gives both branches the common IStringLibraryReader type.
        UIUtils.SetLabelText(m_heading, custom_title?
            (IStringLibraryReader)m_title : a_showcaseable.ShowcaseTitle, 
            a_showcaseable.ShowcaseTitleStringLibrary);

        UIUtils.SetLabelText(m_body, custom_desc?
            (IStringLibraryReader)m_description : a_showcaseable.ShowcaseDescription, 
            a_showcaseable.ShowcaseDescriptionStringLibrary);

        ApplyTheme(a_showcaseable.ShowcaseTheme, a_defaultTheme);

        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        foreach (UITweener anim in tweeners)
        {
            TweenAlpha alphaTween = anim as TweenAlpha;
            if (alphaTween != null)
            {
                // Sets each alpha tween's target to the widget's current alpha, so the fade ends
                // at the alpha it had when Set ran.
                alphaTween.to = alphaTween.GetComponent<UIRect>().alpha;
            }

            // Playing forward and then resetting to the beginning restarts each tween from its
            // start value.
            anim.PlayForward();
            anim.ResetToBeginning();
        }
    }

    private void ApplyTheme(ShowcaseTheme a_theme, ShowcaseTheme a_defaultTheme) {

        // Heading
        if (a_theme != null && a_theme.HeadingTexture != null) {
            m_headingTexture.mainTexture = a_theme.HeadingTexture;
        } else {
            m_headingTexture.mainTexture = a_defaultTheme.HeadingTexture;
        }

        if (a_theme != null && a_theme.UseColour) {
            m_headingTexture.color = a_theme.HeadingSpriteColour;
        } else {
            m_headingTexture.color = a_defaultTheme.HeadingSpriteColour;
        }
    }

    [ContextMenu("Reset Anims")]
    private void ResetAnims() {
        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        foreach (UITweener anim in tweeners) {
            anim.PlayForward();
            anim.ResetToBeginning();
        }
    }
}
