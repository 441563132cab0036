/*
 * Debug overlay that scans every loaded, active particle system, light, cloth and rigidbody each
 * frame. It keeps the current counts and the highest value seen for each, and draws them in the
 * IMGUI layout. A current count above its budget is drawn in a colour that changes over time.
 * Awake registers the static Instance and keeps the object alive across scene loads, so the peaks
 * accumulate over the whole session.
 */
using UnityEngine;

public class RealtimeStatDebugManager : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake and cleared by OnDestroy.
    /// </summary>
    public static RealtimeStatDebugManager Instance { get; private set; }

    private int m_totalParticleSystems;
    private int m_totalParticlesSimulating;
    private int m_totalParticleAllocated;

    /// <summary>
    /// Peaks only ever grow in UpdateStats, and each one is compared against the current count
    /// computed in the same frame.
    /// </summary>
    private int m_maxTotalParticleSystems;
    private int m_maxTotalParticlesSimulating;
    private int m_maxTotalParticleAllocated;

    private int m_totalLights;
    private int m_totalShadowCastingLights;
    private int m_maxTotalLights;
    private int m_maxTotalShadowCastingLights;

    private int m_totalCloth;
    private int m_maxTotalCloth;

    private int m_rigidBodies;
    private int m_rigidBodiesWithNegativeScale;
    private int m_maxRigidBodies;
    private int m_maxRigidBodiesWithNegativeScale;

    private void Awake()
    {
        // Without this, a scene change would destroy the overlay and lose the peaks gathered so
        // far.
        DontDestroyOnLoad(this);
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Update()
    {
        // The full object scan runs every frame, so the overlay itself adds per-frame cost while
        // it is enabled.
        UpdateStats();
    }

    /// <summary>
    /// Zeroes the particle and cloth counts and peaks and the current light counts, so those peaks
    /// start again from the next enable.
    /// </summary>
    private void OnDisable()
    {
        m_totalParticleSystems = 0;
        m_totalParticlesSimulating = 0;
        m_totalParticleAllocated = 0;
        m_maxTotalParticleSystems = 0;
        m_maxTotalParticlesSimulating = 0;
        m_maxTotalParticleAllocated = 0;
        m_totalLights = 0;
        m_totalShadowCastingLights = 0;
        m_totalCloth = 0;
        m_maxTotalCloth = 0;
    }

    private void OnGUI()
    {
        Color oldColor = GUI.color;
        // Each channel is an absolute sine or cosine of unscaled time, so the colour keeps cycling
        // while the game is paused. At t = 0 the vector is (0, 1, 0), which is pure green.
        // Normalising keeps the colour at unit length, and the cosine term stops the vector from
        // becoming zero at any single moment.
        Vector3 col = new Vector3(Mathf.Abs(Mathf.Sin(Time.unscaledTime * 5.0f)), Mathf.Abs(Mathf.Cos(Time.unscaledTime * 5.0f)), Mathf.Abs(Mathf.Sin(Time.unscaledTime * 30.4f)));
        col.Normalize();
        Color flashingText = new Color(col.x, col.y, col.z, 1.0f);

        // Each row keeps the previous GUI colour while at or below its fixed budget, and switches
        // to the cycling colour once the count goes above it. For example, 151 particle systems
        // turns this row to the cycling colour.
        GUI.color = (m_totalParticleSystems <= 150) ? oldColor : flashingText;
        GUILayout.Label("Particle systems: " + m_totalParticleSystems + "   max: " + m_maxTotalParticleSystems);
        GUI.color = (m_totalParticlesSimulating <= 1500) ? oldColor : flashingText;
        GUILayout.Label("Particles simulating: " + m_totalParticlesSimulating + "   max: " + m_maxTotalParticlesSimulating);
        GUI.color = (m_totalParticleAllocated <= 10000) ? oldColor : flashingText;
        GUILayout.Label("Particles allocated: " + m_totalParticleAllocated + "   max: " + m_maxTotalParticleAllocated);

        GUILayout.Space(20.0f);

        GUI.color = (m_totalLights <= 30) ? oldColor : flashingText;
        GUILayout.Label("Lights: " + m_totalLights + "   max: " + m_maxTotalLights);
        GUI.color = (m_totalShadowCastingLights <= 1) ? oldColor : flashingText;
        GUILayout.Label("Shadow Casting Lights: " + m_totalShadowCastingLights + "   max: " + m_maxTotalShadowCastingLights);

        GUILayout.Space(20.0f);

        GUI.color = (m_totalCloth <= 10) ? oldColor : flashingText;
        GUILayout.Label("Cloth: " + m_totalCloth + "   max: " + m_maxTotalCloth);

        // The rigidbody rows have no budget and are always drawn in white.
        GUI.color = Color.white;
        GUILayout.Label("Rigid Bodies: " + m_rigidBodies + "   max: " + m_maxRigidBodies);
        GUILayout.Label("Rigid Bodies With Negative Scale: " + m_rigidBodiesWithNegativeScale + "   max: " + m_maxRigidBodiesWithNegativeScale);
    }

    private void UpdateStats()
    {
        // Live particles and configured capacity are summed separately. A system with maxParticles
        // 1000 that currently emits 10 adds 10 and 1000.
        ParticleSystem[] particleSystems = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        m_totalParticleSystems = particleSystems.Length;
        m_totalParticlesSimulating = 0;
        m_totalParticleAllocated = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            m_totalParticlesSimulating += particleSystems[i].particleCount;
            m_totalParticleAllocated += particleSystems[i].main.maxParticles;
        }

        if (m_totalParticleSystems > m_maxTotalParticleSystems)
        {
            m_maxTotalParticleSystems = m_totalParticleSystems;
        }

        if (m_totalParticlesSimulating > m_maxTotalParticlesSimulating)
        {
            m_maxTotalParticlesSimulating = m_totalParticlesSimulating;
        }

        if (m_totalParticleAllocated > m_maxTotalParticleAllocated)
        {
            m_maxTotalParticleAllocated = m_totalParticleAllocated;
        }

        // Only lights whose component is enabled are counted. Shadow casters are counted in a
        // second pass over the same array.
        Light[] lights = FindObjectsOfType(typeof(Light)) as Light[];
        m_totalLights = 0;
        for (int i = 0; i < lights.Length; i++)
        {
            if (lights[i].enabled)
            {
                ++m_totalLights;
            }
        }
        m_totalShadowCastingLights = 0;
        for (int i = 0; i < lights.Length; i++)
        {
            // A light counts as a shadow caster when it is enabled and its shadow type is anything
            // but None.
            if (lights[i].enabled && lights[i].shadows != LightShadows.None)
            {
                ++m_totalShadowCastingLights;
            }
        }

        if (m_totalLights > m_maxTotalLights)
        {
            m_maxTotalLights = m_totalLights;
        }
        if (m_totalShadowCastingLights > m_maxTotalShadowCastingLights)
        {
            m_maxTotalShadowCastingLights = m_totalShadowCastingLights;
        }

        Cloth[] clothArray = FindObjectsOfType(typeof(Cloth)) as Cloth[];
        m_totalCloth = 0;
        for (int i = 0; i < clothArray.Length; i++)
        {
            if (clothArray[i].enabled)
            {
                ++m_totalCloth;
            }
        }
        if (m_totalCloth > m_maxTotalCloth)
        {
            m_maxTotalCloth = m_totalCloth;
        }

        // Every found rigidbody is counted, whether enabled or not.
        Rigidbody[] rigidBodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
        m_rigidBodies = rigidBodies.Length;
        m_rigidBodiesWithNegativeScale = 0;
        for (int i = 0; i < rigidBodies.Length; i++)
        {
            // Lossy scale catches a flip inherited from a parent. A child with local scale (1,1,1)
            // under a parent with x scale -1 has lossy x of -1, so it counts.
            if (rigidBodies[i].transform.lossyScale.x < 0 ||
                rigidBodies[i].transform.lossyScale.y < 0 ||
                rigidBodies[i].transform.lossyScale.z < 0 ||
                rigidBodies[i].transform.localScale.x < 0 ||
                rigidBodies[i].transform.localScale.y < 0 ||
                rigidBodies[i].transform.localScale.z < 0)
            {
                ++m_rigidBodiesWithNegativeScale;
            }
        }

        if (m_rigidBodies > m_maxRigidBodies)
        {
            m_maxRigidBodies = m_rigidBodies;
        }

        if (m_rigidBodiesWithNegativeScale > m_maxRigidBodiesWithNegativeScale)
        {
            m_maxRigidBodiesWithNegativeScale = m_rigidBodiesWithNegativeScale;
        }
    }
}
