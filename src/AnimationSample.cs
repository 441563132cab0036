/*
 * Applies a pose from the assigned clip once at start: the clip's state is enabled at full weight
 * and sampled, then disabled again so the clip does not keep playing.
 */
using UnityEngine;

public class AnimationSample : MonoBehaviour
{
    [SerializeField]
    private AnimationClip m_clip;

    public AnimationClip Clip
    {
        get { return m_clip; }
        set { m_clip = value; }
    }

    // Use this for initialization
    void Start()
    {
        Animation anim = GetComponent<Animation>();
        AnimationState state = anim[m_clip.name];
        state.enabled = true;
        state.weight = 1f;
        anim.Sample();
        state.enabled = false;
        state.weight = 0f;
    }
}
