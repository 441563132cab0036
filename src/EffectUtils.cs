using UnityEngine;

/// <summary>
/// Finds the effect set that effects of an object are triggered on.
/// </summary>
public static class EffectUtils
{
    /// <summary>
    /// The effect set of the controller, prop or equipment that a component belongs to, else the nearest EffectSet
    /// at or above it.
    /// </summary>
    public static EffectSet GetEffectSet<T>(this T a_component) where T : Component
    {
        Transform transform = a_component.transform;

        // Checked in this order, so a component under both a controller and a piece of equipment
        // triggers on the controller's set, not the equipment's.
        Controller controller = ObjectUtils.GetParent<Controller>(transform);
        if (controller != null)
            return controller.EffectSet;

        AnimatedProp animatedProp = ObjectUtils.GetParent<AnimatedProp>(transform);
        if (animatedProp != null)
            return animatedProp.EffectSet;

        Equipment equipment = ObjectUtils.GetParent<Equipment>(transform);
        if (equipment != null)
            return equipment.EffectSet;

        return ObjectUtils.GetParent<EffectSet>(transform);
    }

    public static EffectSet GetEffectSet(Controller a_controller, EffectSetSource a_source)
    {
        if (a_controller == null)
            return null;

        // This is null for non-player controllers, which makes every equipment source below return
        // null.
        PlayerController player = a_controller as PlayerController;
        Equipment equipment = null;
        switch (a_source)
        {
        case EffectSetSource.Controller:
            return a_controller.EffectSet;
        case EffectSetSource.Weapon:
            equipment = (player != null) ? player.Inventory.Weapon : null;
            break;
        case EffectSetSource.Shield:
            equipment = (player != null) ? player.Inventory.Shield : null;
            break;
        case EffectSetSource.Artifact:
            equipment = (player != null) ? player.Inventory.Artifact : null;
            break;
        }
        // An empty inventory slot, or a source value outside the enum, also gives null.
        return (equipment != null) ? equipment.EffectSet : null;
    }

    /// <summary>
    /// Stops the effects beneath a component: particle systems stop emitting (what was emitted lives on),
    /// trails are cut loose.
    /// </summary>
    public static void Stop<T>(this T a_component) where T : Component
    {
        foreach (ParticleSystem particleSystem in a_component.GetComponentsInChildren<ParticleSystem>())
            particleSystem.Stop(false);

        foreach (TrailWorldProxy trail in a_component.GetComponentsInChildren<TrailWorldProxy>())
            trail.emit = false;
    }

    /// <summary>
    /// Whether a particle system beneath a component is still playing.
    /// </summary>
    public static bool IsAlive<T>(this T a_component) where T : Component
    {
        // GetComponentsInChildren skips inactive objects by default, so a disabled system never
        // counts as playing.
        foreach (ParticleSystem particleSystem in a_component.GetComponentsInChildren<ParticleSystem>())
        {
            if (particleSystem.isPlaying)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Whether an audio source beneath a component is still playing.
    /// </summary>
    public static bool IsAudioAlive<T>(this T a_component) where T : Component
    {
        // Inactive objects are skipped here too.
        foreach (AudioSource audioSource in a_component.GetComponentsInChildren<AudioSource>())
        {
            if (audioSource.isPlaying)
                return true;
        }
        return false;
    }

    /// <summary>
    /// These wrappers don't null-check their argument, so pass a live object.
    /// </summary>
    public static bool IsTrailAlive(TrailWorldProxy a_trail)
    {
        return a_trail.IsActive;
    }

    public static bool IsDecalAlive(Decal a_decal)
    {
        return a_decal.IsVisible;
    }

    public static bool IsCameraShakeAlive(CameraShake a_cameraShake)
    {
        return a_cameraShake.IsAlive;
    }

    public static bool IsTimeDilationAlive(TimeDilation a_timeDilation)
    {
        return a_timeDilation.IsActive;
    }
}
