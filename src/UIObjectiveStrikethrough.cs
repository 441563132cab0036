/*
 * Draws one strike line across a single line of a label's text. ResetAndUpdateAnchors sizes and
 * places the sprite from the label's string vertices. Play grows the sprite's width from zero to
 * that size, and Hide disables its panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIObjectiveStrikethrough : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_panel = null;

    [SerializeField]
    private UISprite m_sprite = null;

    [SerializeField]
    private TweenWidth m_tweenWidth = null;

    [SerializeField]
    private float m_spill = 10f;

    public void ResetAndUpdateAnchors(UILabel a_label, string a_substring)
    {
        string substringCopy = UILabel.StripInvisibleStrings(a_substring);
        int startIndex = a_label.VisibleText.IndexOf(substringCopy);
        int endIndex = startIndex + substringCopy.Length - 1;
        List<Vector3> labelVerts = a_label.GetStringVerts();

        // Logs an error and leaves the bar unchanged when the text is missing or either index
        // doubled falls outside the vertex list.
        if (startIndex < 0 || startIndex * 2 >= labelVerts.Count || endIndex * 2 >= labelVerts.Count)
        {
            Debug.LogErrorFormat("Cannot find substring \"{0}\" in string \"{1}\" startIndex: {2} endIndex: {3} vertCount {4}", substringCopy, a_label.VisibleText, startIndex, endIndex, labelVerts.Count);
            return;
        }

        Vector3 startWorldPosition = a_label.transform.TransformPoint(a_label.GetSubstringLocalPos(startIndex, startIndex, labelVerts));
        Vector3 startStrikethroughLocalPosition = m_sprite.transform.parent.InverseTransformPoint(startWorldPosition);
        // m_spill extends both ends; for example, ends at x 0 and 100 with a spill of 10 give a
        // width of 120.
        startStrikethroughLocalPosition.x -= m_spill;
        m_sprite.transform.localPosition = startStrikethroughLocalPosition;

        Vector3 endWorldPosition = a_label.transform.TransformPoint(a_label.GetSubstringLocalPos(endIndex, endIndex, labelVerts));
        Vector3 endStrikethroughLocalPosition = m_sprite.transform.parent.InverseTransformPoint(endWorldPosition);
        endStrikethroughLocalPosition.x += m_spill;
        float spriteWidth = Vector3.Distance(endStrikethroughLocalPosition, startStrikethroughLocalPosition);
        m_sprite.width = (int)spriteWidth;

        m_panel.ResetAndUpdateAnchors();
    }

    public void SetColour(Color a_colour)
    {
        m_sprite.color = a_colour;
    }

    public void Play()
    {
        // Play uses the current sprite width as its target, so ResetAndUpdateAnchors must run
        // first.
        m_tweenWidth.to = (int)m_sprite.width;
        m_tweenWidth.from = 0;
        m_panel.enabled = true;
        m_tweenWidth.ResetToBeginning();
        m_tweenWidth.PlayForward();
    }

    public void Hide()
    {
        m_panel.enabled = false;
    }
}
