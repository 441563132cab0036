/*
 * Drives a realtime reflection probe whose refresh happens only from script; the component also
 * runs in edit mode. Awake puts the probe in realtime mode with script-driven refresh and all
 * faces rendered at once. OnEnable and UpdateProbe each start a coroutine that waits four
 * end-of-frame points, sets resolution and intensity, and toggles the refresh mode to drop any
 * refresh in progress. It then renders the probe. Three static debug toggles make Update render
 * the probe again with a chosen time-slicing mode whenever the render tracked by m_probeRenderID
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.EnvironmentalStates
{
	[RequireComponent(typeof(ReflectionProbe))]
	[ExecuteInEditMode]
	public class EnvironmentStateReflectionProbe : MonoBehaviour
	{
        private ReflectionProbe m_reflectionProbe;

        /// <summary>
        /// Id returned by the last RenderProbe issued from Update; it starts at 0 and only the
        /// debug toggles read it.
        /// </summary>
        private int m_probeRenderID;

        private void Awake()
        {
            m_reflectionProbe = gameObject.GetComponent<ReflectionProbe>();

            if (m_reflectionProbe)
            {
                m_reflectionProbe.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
                m_reflectionProbe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
                m_reflectionProbe.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.AllFacesAtOnce;
            }

        }

        private void OnEnable()
        {
            UpdateProbe(null);
        }

        public void UpdateProbe(EnvironmentState a_state)
        {
            // Every call starts its own coroutine whatever state is passed, so calls made close
            // together each lead to a separate render.
            StartCoroutine(UpdateProbeAsync());
        }

        private IEnumerator UpdateProbeAsync()
        {
            // Four end-of-frame waits push the render several frames past the request.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            if (m_reflectionProbe != null)
            {
                m_reflectionProbe.resolution = 256;
                m_reflectionProbe.intensity  = 1.0f;

                // Turn off and on to manually skip any in-progress refresh.
                m_reflectionProbe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.OnAwake;
                // Each refresh mode is held for one end-of-frame wait, and RenderProbe runs only
                // once the mode is back to ViaScripting.
                yield return new WaitForEndOfFrame();
                m_reflectionProbe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
                yield return new WaitForEndOfFrame();

                m_reflectionProbe.RenderProbe();
            }
        }

        #region Debug Menu

        [Debug("Force Reflection Probe Update- NoTimeSlicing", "NoTimeSlicing"), DebugCategory("Experiments")]
        public static bool ForceReflectionProbeUpdate_NoTimeSlicing { get; set; }

        [Debug("Force Reflection Probe Update- AllFacesAtOnce", "AllFacesAtOnce"), DebugCategory("Experiments")]
        public static bool ForceReflectionProbeUpdate_AllFacesAtOnce { get; set; }

        [Debug("Force Reflection Probe Update- NoTimeSlicing", "NoTimeSlicing"), DebugCategory("Experiments")]
        public static bool ForceReflectionProbeUpdate_IndividualFaces { get; set; }

        /// <summary>
        /// The toggles are checked in order and share m_probeRenderID, so a render started by an
        /// earlier toggle changes the id that the later ones test.
        /// </summary>
        private void Update()
        {
            if (ForceReflectionProbeUpdate_NoTimeSlicing)
            {
                bool isFinished = m_reflectionProbe.IsFinishedRendering(m_probeRenderID);
                if (isFinished)
                {
                    m_reflectionProbe.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
                    m_reflectionProbe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
                    m_reflectionProbe.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.NoTimeSlicing;
                    m_probeRenderID = m_reflectionProbe.RenderProbe();
                }
            }
            if (ForceReflectionProbeUpdate_AllFacesAtOnce)
            {
                bool isFinished = m_reflectionProbe.IsFinishedRendering(m_probeRenderID);
                if (isFinished)
                {
                    m_reflectionProbe.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
                    m_reflectionProbe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
                    m_reflectionProbe.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.AllFacesAtOnce;
                    m_probeRenderID = m_reflectionProbe.RenderProbe();
                }
            }
            if (ForceReflectionProbeUpdate_IndividualFaces)
            {
                bool isFinished = m_reflectionProbe.IsFinishedRendering(m_probeRenderID);
                if (isFinished)
                {
                    m_reflectionProbe.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
                    m_reflectionProbe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
                    m_reflectionProbe.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.IndividualFaces;
                    m_probeRenderID = m_reflectionProbe.RenderProbe();
                }
            }
        }

        #endregion
    }
}
