using UnityEngine;

/// <summary>
/// Awake and Update read the ParticleSystem without null checks.
/// </summary>
[RequireComponent (typeof(ParticleSystem))]
public class RainController : MonoBehaviour
{
    /// <summary>
    /// The direction the rain will originally fall.
    /// </summary>
    private float m_directionDegrees = 45;

    /// <summary>
    /// The minimum force that rain will fall.
    /// </summary>
    [SerializeField] private int m_minForce;

    /// <summary>
    /// The maximum force that rain will fall.
    /// </summary>
    [SerializeField] private int m_maxForce = 15;

    /// <summary>
    /// Has an influence on how fast or slow the rain force will change.
    /// </summary>
    [SerializeField, Range(0, 1)] private float m_chaos = .25f;

    /// <summary>
    /// This value has an influence on how fast or slow the rain direction and force will change.
    /// </summary>
    [SerializeField] private float m_forceChangeRate = .25f;

    /// <summary>
    /// This value has an influence on how fast or slow the rain direction will change, and how dramatically long-term the changes will occur.
    /// </summary>
    [SerializeField] private float m_macroDirectionChangeRate = 0.05f;

    /// <summary>
    /// This value has an influence on how fast or slow the rain direction will change, and how subtle on a smaller timescale the shifts will be.
    /// </summary>
    [SerializeField] private float m_microDirectionChangeRate = 10;
    
    /// <summary>
    /// The minimum amount of emission each second.
    /// </summary>
    [SerializeField] private int m_minEmission = 500;
    
    /// <summary>
    /// How frequently the rain will change its emission amount.
    /// </summary>
    [SerializeField] private float m_emissionChangeRate = .25f;
    
    /// <summary>
    /// The maximum amount of emission each second.
    /// </summary>
    [SerializeField] private int m_maxEmission = 1500;

    /// <summary>
    /// A reference for the particle system attached to this object.
    /// </summary>
    private ParticleSystem m_particleSystem;
    
    /// <summary>
    /// Sets up the particle system reference and its particle limit.
    /// </summary>
    private void Awake()
    {
        m_particleSystem = GetComponent<ParticleSystem>();
        var particleMainModule = m_particleSystem.main;
        // Peak emission rate times particle lifetime bounds how many particles can be alive at
        // once. Example: 1500 per second with a 5 second lifetime allows 7500.
        particleMainModule.maxParticles = (int)(m_maxEmission * particleMainModule.startLifetime.constant);
    }

    /// <summary>
    /// Called once every frame. Expects there to be a particle system attached.
    /// </summary>
    void Update ()
    {
        // Change emission based on perlin noise.
        var emissionModule = m_particleSystem.emission;
        // Unity's Perlin noise can fall slightly outside 0..1, so it is clamped before use.
        emissionModule.rateOverTime = Mathf.Lerp (m_minEmission, m_maxEmission, Mathf.Clamp01 (Mathf.PerlinNoise(Time.time * m_emissionChangeRate, 0)));
        
        // Change the direction variable using perlin noise.
        m_directionDegrees = Mathf.Lerp (0, 360, Mathf.PerlinNoise (Time.time * m_macroDirectionChangeRate, 1000));
        // Adds up to 15 degrees of fast wobble on top of the slow 0..360 drift. The 1000 offset
        // keeps both samples apart from the other noise rows.
        m_directionDegrees += Mathf.PerlinNoise (Time.time * m_microDirectionChangeRate, 1000) * 15;

        // Clamp angle between 0 and 360.
        if (m_directionDegrees > 360)
        {
            // The sum stays below 375, so one subtraction is enough.
            m_directionDegrees -= 360;
        }

        else if (m_directionDegrees < 0)
        {
            m_directionDegrees += 360;
        }
        
        // Get the direction based on the new direction degrees.
        var direction = new Vector2 (Mathf.Sin (m_directionDegrees * Mathf.Deg2Rad), -Mathf.Cos (m_directionDegrees * Mathf.Deg2Rad));
        direction.Normalize ();
        
        // Setup the force on X and Z to make the rain fall in that direction.
        var force = m_particleSystem.forceOverLifetime;
        var x = force.x;
        var z = force.z;
        
        // Apply some lerp as well on the speed direction so that the overall fall direction changes a bit over time.
        var speedDirection = Mathf.Lerp (m_minForce, m_maxForce, Mathf.Clamp01 (Mathf.PerlinNoise (Time.time * m_forceChangeRate, 100)));
        // 0 degrees gives direction (0, -1), pushing along -Z; 90 degrees pushes along +X.
        x.constantMin = direction.x * speedDirection;
        // Chaos widens the range toward the opposite force. Example: 10 with chaos 0.25 gives
        // Lerp(10, -10, 0.25) = 5, so the range is 10 to 5. Chaos 0 gives a single value.
        x.constantMax = Mathf.Lerp (x.constantMin, -x.constantMin, m_chaos);
        // The MinMaxCurve is a copy, so it must be assigned back for the change to apply.
        force.x = x;
        
        z.constantMin = direction.y * speedDirection;
        z.constantMax = Mathf.Lerp (z.constantMin, -z.constantMin, m_chaos);
        force.z = z;
    }
}
