/*
 * Parents tokens to this object and, every frame, blends each one from a captured local pose
 * toward a target. The first token goes to the UI focus pivot, and the rest orbit on the torus,
 * spaced by CachedTokenCount. Attach and Detach keep the token list, the selectable group and the
 * blend timer in step, and Detach recaptures every remaining token's pose so the blend restarts
 * from where the tokens are. Selecting a token activates it; its completion callback detaches it
 * and moves selection to the new first token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TokenFloater : MonoBehaviour
{
    [SerializeField]
    private Torus m_torus;

    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    /// <summary>
    /// Divisor for orbit spacing; it is set from outside and decremented on each Detach, and it is
    /// not tied to the list's Count.
    /// </summary>
    private int m_cachedTokenCount;

    [Serializable]
    public class TokenData
    {
        public Token Token;

        public Vector3 initialPosition;
        public Quaternion initialRotation;

        public TokenData(Token a_token, Vector3 a_initialPosition, Quaternion a_initialRotation)
        {
            Token = a_token;
            initialPosition = a_initialPosition;
            initialRotation = a_initialRotation;
        }
    }
    private List<TokenData> m_tokens = new List<TokenData>();

    public int CachedTokenCount
    {
        set { m_cachedTokenCount = value; }
    }

    public List<TokenData> Tokens
    {
        get { return m_tokens; }
    }

    public UISelectableGroup SelectableGroup
    {
        get { return m_selectableGroup; }
    }

    [SerializeField]
    private AnimationCurve m_lerpCurveXZ = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private AnimationCurve m_lerpCurveY = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private float m_lerpDuration = 1.5f;

    private float m_lerpTime;

    private void Awake()
    {
        SelectableGroup.SelectAction = OnSelectableSelected;
    }

    public void Attach(Token a_token)
    {
        a_token.transform.parent = transform;

        // The pose is stored relative to this transform, matching the local position and rotation
        // that UpdateTokens writes back.
        m_tokens.Add(new TokenData(a_token, transform.InverseTransformPoint(a_token.transform.position), Quaternion.Inverse(transform.rotation) * a_token.transform.rotation));

        SelectableGroup.Add(a_token.Selectable);

        // Only the first token restarts the blend timer; later ones join the blend already under
        // way.
        if (m_tokens.Count == 1)
            m_lerpTime = Time.time;
    }

    public void Detach(Token a_token, Transform a_parent)
    {
        a_token.transform.parent = a_parent;

        // FirstOrDefault gives null for a token not in the list; then nothing is removed, but the
        // cached count still drops.
        TokenData a_data = m_tokens.FirstOrDefault(d => d.Token == a_token);

        m_tokens.Remove(a_data);
        m_cachedTokenCount--;

        m_lerpTime = Time.time;

        foreach (TokenData d in m_tokens)
        {
            d.initialPosition = d.Token.transform.localPosition;
            d.initialRotation = d.Token.transform.localRotation;
        }

        SelectableGroup.Remove(a_token.Selectable);
    }

    private void UpdateTokens()
    {
        // With a cached count of 4 the spacing is π/2, so token i is placed a quarter turn further
        // round the torus than token i−1.
        float radSpacing = Mathf.PI * 2.0f / m_cachedTokenCount;

        for (int i = 0; i < m_tokens.Count; ++i)
        {
            TokenData tokenData = m_tokens[i];
            Vector3 initialPosition = tokenData.initialPosition;
            Quaternion initialRotation = tokenData.initialRotation;

            float radians = ((Time.time + m_torus.SpeedOffset) * m_torus.Speed) + (i * radSpacing);
            int section = i % m_torus.Sections;

            Vector3 pos = initialPosition;
            Quaternion rot = initialRotation;

            if (i == 0)
            {
                pos = transform.InverseTransformPoint(UI3D.Instance.TokenFocusPivot.position);
                rot = Quaternion.Inverse(transform.rotation) * UI3D.Instance.TokenFocusPivot.rotation;
            }
            else
            {
                m_torus.CalculateTorus(radians, section, out pos, out rot);
            }

            float lerp = 1.0f;
            // Until Time.time passes the timer, or with a zero duration, lerp stays 1 and tokens
            // sit on their targets. Otherwise it is a sine ease-out, e.g. 0.75 s into a 1.5 s
            // blend gives sin(π/4) ≈ 0.71.
            if (m_lerpDuration > 0.0f && m_lerpTime < Time.time)
            {
                lerp = Mathf.Clamp01((Time.time - m_lerpTime) / m_lerpDuration);
                lerp = Mathf.Sin(lerp * Mathf.PI * 0.5f);
            }

            float curveXZ = m_lerpCurveXZ.Evaluate(lerp);
            float curveY = m_lerpCurveY.Evaluate(lerp);

            // Horizontal and vertical axes use separate curves, while rotation slerps on the raw
            // eased value.
            float x = Mathf.Lerp(initialPosition.x, pos.x, curveXZ);
            float y = Mathf.Lerp(initialPosition.y, pos.y, curveY);
            float z = Mathf.Lerp(initialPosition.z, pos.z, curveXZ);

            Transform tokenTransform = tokenData.Token.transform;

            tokenTransform.localPosition = new Vector3(x, y, z);
            tokenTransform.localRotation = Quaternion.Slerp(initialRotation, rot, lerp);
        }
    }

    private void Update()
    {
        UpdateTokens();
    }

    private void OnSelectableSelected(UISelectable a_selectable)
    {
        Token token = a_selectable.GetComponent<Token>();
        if (token != null)
        {
            token.DoActivate(OnTokenActivated);
        }
    }

    private void OnTokenActivated(Token a_token)
    {
        // A null parent moves the token to the scene root.
        Detach(a_token, null);

        if (m_tokens.Count > 0)
            SelectNextToken();
    }

    public void BlockSelection()
    {
        UISelection.UnlockGroup(SelectableGroup);
        UISelection.BlockSelection(SelectableGroup);
    }

    public void SelectNextToken()
    {
        // Assumes at least one token; the first is the one held at the focus pivot. Selection is
        // unlocked, moved to it, then locked on the group and on the hovered object.
        Token token = m_tokens[0].Token;
        token.AnimatedProp.TriggerEffect("selected_start");

        UISelection.UnlockGroup(SelectableGroup);
        if (UISelection.TrySetGroup(SelectableGroup, token.Selectable))
        {
            UISelection.LockGroup(SelectableGroup, null);
            UISelection.LockHoveredObject(SelectableGroup);
        }
    }
}
