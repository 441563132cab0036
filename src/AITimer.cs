/*
 * Turns a power amount into a time by normalising and clamping it, shaping it with the curve, and
 * interpolating between range.x and range.y.
 */
using UnityEngine;

public class AITimer : MonoBehaviour
{
    private void Awake()
    {
        this.m_rangeDifference = this.range.y - this.range.x;
    }

    public float GetTime(float a_powerAmount)
    {
        float time = this.curve.Evaluate(Mathf.Clamp01(a_powerAmount / this.powerAmount));
        // With the defaults, power 10 gives 0.5 and 0.5 * -14 + 20 = 13, so more power means a
        // shorter time.
        return time * this.m_rangeDifference + this.range.x;
    }

    public string id;

    public Vector2 range = new Vector2(20f, 6f);

    public float powerAmount = 20f;

    public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    private float m_rangeDifference;
}
