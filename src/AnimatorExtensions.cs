using UnityEngine;

/// <summary>
/// Names back from the hashes an Animator reports.
/// </summary>
public static class AnimatorExtensions
{
    /// <summary>
    /// The name of the state of a hash, short ("Idle") or full ("Base Layer.Idle"), looked up among the clips of
    /// the Animator's controller (a state is named after its clip); null when none has that hash.
    /// </summary>
    public static string Resolve(this Animator a_animator, int a_hash)
    {
        RuntimeAnimatorController controller = a_animator.runtimeAnimatorController;
        if (controller == null)
            return null;

        // Only states named exactly after a clip are found, and full paths only on "Base Layer".
        // States on other layers or with other names give null.
        foreach (AnimationClip clip in controller.animationClips)
        {
            // The first clip that matches wins, and its short name is tested before its full path.
            if (Animator.StringToHash(clip.name) == a_hash)
                return clip.name;
            if (Animator.StringToHash("Base Layer." + clip.name) == a_hash)
                return "Base Layer." + clip.name;
        }
        return null;
    }
}
