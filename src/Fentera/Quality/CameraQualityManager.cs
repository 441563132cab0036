/*
 * Adjusts the post-process effects on a camera to match the player's quality and display settings.
 * Awake looks up each effect component and records whether it was present and enabled. Only
 * effects recorded that way are ever changed, so an effect switched off in the scene stays off at
 * every quality level. Start waits until both settings managers exist and have loaded. It then
 * subscribes to their change events and applies both settings once. OnDestroy removes the
 * subscriptions.
 */
using System.Collections;

using Fentera.Quality.Models;
using Fentera.Settings;
using Fentera.Settings.Models;

using UnityEngine;

using UnityStandardAssets.CinematicEffects;

using Sapphire.PostProcess;

namespace Fentera.Quality {
    [RequireComponent(typeof(Camera))]
    public class CameraQualityManager : MonoBehaviour {
        /// <summary>
        /// Awake overwrites these public references with whatever GetComponent finds on this
        /// camera, which may be null.
        /// </summary>
        public SSAOPro SSAO;
        public AmbientOcclusion HBAO;
        public ScreenSpaceReflection SSRR;
        public TemporalAntiAliasing TAA;
        public AntiAliasing AA;
        public DepthOfField DOF;
        public HoFUberPostProcessing Bloom;
        public Glare Glare;
        public Camera Camera;

        /// <summary>
        /// Recorded once in Awake. Each flag is true only if that effect existed and was enabled at
        /// load time, and it gates whether ApplyQualitySettings touches the effect.
        /// </summary>
        private bool m_cameraAllowsSSAO;
        private bool m_cameraAllowsHBAO;
        private bool m_cameraAllowsTAA;
        private bool m_cameraAllowsAA;
        private bool m_cameraAllowsDOF;
        private bool m_cameraAllowsBloom;
        private bool m_cameraAllowsGlare;

        public bool VerboseLogs = false;

        private void Awake() {
            Camera = GetComponent<Camera>();

            SSAO = GetComponent<SSAOPro>();
            m_cameraAllowsSSAO = SSAO && SSAO.enabled;

            HBAO = GetComponent<AmbientOcclusion>();
            m_cameraAllowsHBAO = HBAO && HBAO.enabled;

            // Screen-space reflections are always turned off here, and no quality level turns them
            // back on.
            SSRR = GetComponent<ScreenSpaceReflection>();
            if( SSRR ) {
                SSRR.enabled = false;
            }

            TAA = GetComponent<TemporalAntiAliasing>();
            m_cameraAllowsTAA = TAA && TAA.enabled;

            AA = GetComponent<AntiAliasing>();
            m_cameraAllowsAA = AA && AA.enabled;

            DOF = GetComponent<DepthOfField>();
            m_cameraAllowsDOF = DOF && DOF.enabled;

            Bloom = GetComponent<HoFUberPostProcessing>();
            m_cameraAllowsBloom = Bloom && Bloom.enabled;

            Glare = GetComponent<Glare>();
            m_cameraAllowsGlare = Glare && Glare.enabled;
        }

        /// <summary>
        /// Runs as a coroutine that checks once per frame. Quality settings must finish loading
        /// first, then general settings, before anything is applied.
        /// </summary>
        private IEnumerator Start() {
            while (QualitySettingsManager.Instance == null || !QualitySettingsManager.Instance.SettingsHaveBeenLoaded) {
                yield return null;
            }
            while (SettingsManager.Instance == null || !SettingsManager.Instance.SettingsHaveBeenLoaded) {
                yield return null;
            }

            QualitySettingsManager.Instance.OnSettingsChanged += ApplyQualitySettings;
            SettingsManager.Instance.OnSettingsChanged += ApplySettings;

            ApplyQualitySettings();
            ApplySettings();
        }

        /// <summary>
        /// Each unsubscribe runs only if its manager still exists, because either manager may be
        /// destroyed first.
        /// </summary>
        private void OnDestroy() {
            if( QualitySettingsManager.Instance ) {
                QualitySettingsManager.Instance.OnSettingsChanged -= ApplyQualitySettings;
            }
            if( SettingsManager.Instance ) {
                SettingsManager.Instance.OnSettingsChanged -= ApplySettings;
            }
        }

        /// <summary>
        /// The SSAO and HBAO components are both controlled by a single setting. Off disables both,
        /// Low uses SSAO only, and Mid and High use HBAO only, with High using more samples.
        /// </summary>
        private void ApplyQualitySettings() {
            CameraQualitySettings cameraQualitySettings = QualitySettingsManager.Instance.CameraSettings;

            //Ambient Occlusion
            if (m_cameraAllowsSSAO || m_cameraAllowsHBAO) {
                switch (cameraQualitySettings.ScreenSpaceAmbientOcclusion) {
                    case TriLevelToggleQualitySetting.Off: {
                        if (SSAO)
                            SSAO.enabled = false;

                        if (HBAO)
                            HBAO.enabled = false;

                        break;
                    }

                    case TriLevelToggleQualitySetting.Low: {
                        if (SSAO) {
                            SSAO.enabled = true;
                            SSAO.Samples = SSAOPro.SampleCount.Medium;
                            // Low quality halves the resolution with Downsampling = 2 and uses
                            // medium samples, which makes it the cheapest option that stays on.
                            SSAO.Downsampling = 2;
                            SSAO.Bias = 0.3f;
                        }

                        if (HBAO) {
                            HBAO.enabled = false;
                        }

                        break;
                    }

                    case TriLevelToggleQualitySetting.Mid: {
                        if (SSAO) {
                            SSAO.enabled = false;
                        }

                        if (HBAO) {
                            HBAO.enabled = true;
                            HBAO.settings.radius = 0.25f;
                            HBAO.settings.downsampling = false;
                            HBAO.settings.sampleCount = AmbientOcclusion.SampleCount.Medium;
                        }

                        break;
                    }

                    case TriLevelToggleQualitySetting.High: {
                        if (SSAO) {
                            SSAO.enabled = false;
                        }

                        if (HBAO) {
                            HBAO.enabled = true;
                            HBAO.settings.downsampling = false;
                            HBAO.settings.radius = 0.25f;
                            HBAO.settings.sampleCount = AmbientOcclusion.SampleCount.High;
                        }

                        break;
                    }
                }
            }

            //Antialiasing
            if (m_cameraAllowsTAA || m_cameraAllowsAA) {
                // Both anti-aliasing components and the global TAA_ON keyword are reset first. The
                // case below then enables exactly one method, or none for Off.
                if( TAA ) {
                    TAA.enabled = false;
                }
                if( AA ) {
                    AA.enabled = false;
                }

                // TAA_ON is a global shader keyword, so this affects every shader, not just this
                // camera.
                Shader.DisableKeyword("TAA_ON");

                switch (cameraQualitySettings.AntiAliasing) {
                    case AntiAliasingSetting.Off: {
                        break;
                    }

                    case AntiAliasingSetting.FXAA: {
                        if (AA) {
                            AA.enabled = true;
                            AA.method = (int)AntiAliasing.AAMethods.Fxaa;
                        }
                        break;
                    }

                    case AntiAliasingSetting.SMAA_4x: {
                        if (AA) {
                            AA.enabled = true;
                            AA.method = (int)AntiAliasing.AAMethods.Smaa;
                            // Setting method to Smaa makes AA.current the SMAA implementation,
                            // which is why this cast follows the assignment.
                            SMAA sMAA = (SMAA)AA.current;
                            // The 4x, 8x and 16x options use presets 0, 1 and 2 respectively, and
                            // temporal SMAA is off in all three.
                            sMAA.quality = SMAA.QualitySettings.presetQualitySettings[0];
                            sMAA.temporal.enabled = false;
                        }
                        break;
                    }

                    case AntiAliasingSetting.SMAA_8x: {
                        if (AA) {
                            AA.enabled = true;
                            AA.method = (int)AntiAliasing.AAMethods.Smaa;
                            SMAA sMAA = (SMAA)AA.current;
                            sMAA.quality = SMAA.QualitySettings.presetQualitySettings[1];
                            sMAA.temporal.enabled = false;
                        }
                        break;
                    }

                    case AntiAliasingSetting.SMAA_16x: {
                        if (AA) {
                            AA.enabled = true;
                            AA.method = (int)AntiAliasing.AAMethods.Smaa;
                            SMAA sMAA = (SMAA)AA.current;
                            sMAA.quality = SMAA.QualitySettings.presetQualitySettings[2];
                            sMAA.temporal.enabled = false;
                        }
                        break;
                    }

                    // If the camera has no TAA component, this case leaves all anti-aliasing off.
                    case AntiAliasingSetting.TAA: {
                        if( TAA ) {
                            TAA.enabled = true;
                            Shader.EnableKeyword("TAA_ON");
                        }

                        break;
                    }
                }
            }

            //Depth Of Field
            if (m_cameraAllowsDOF && DOF) {
                // Off disables depth of field, Low uses the Simple preset and High uses the High
                // preset.
                var cameraSetting = cameraQualitySettings.DepthOfField;

                switch (cameraSetting) {
                    case DualLevelToggleQualitySetting.Off: {
                        DOF.enabled = false;
                        break;
                    }

                    case DualLevelToggleQualitySetting.Low: {
                        DOF.enabled = true;
                        DOF.settings.quality = DepthOfField.QualityPreset.Simple;
                        break;
                    }

                    case DualLevelToggleQualitySetting.High: {
                        DOF.enabled = true;
                        DOF.settings.quality = DepthOfField.QualityPreset.High;
                        break;
                    }
                }
            }

            //Bloom
            if (m_cameraAllowsBloom && Bloom) {
                // The bloom component stays enabled even when bloom is Off, because it also
                // carries chromatic aberration, vignetting and dithering. Off only clears the
                // bloom flags.
                Bloom.enabled = true;
                var cameraSetting = cameraQualitySettings.Bloom;

                switch (cameraSetting) {
                    case DualLevelToggleQualitySetting.Off: {
                        Bloom.EnableBloom = false;
                        Bloom.UseLowQualityBloom = false;
                        break;
                    }

                    case DualLevelToggleQualitySetting.Low: {
                        Bloom.EnableBloom = true;
                        Bloom.UseLowQualityBloom = true;
                        break;
                    }
                    case DualLevelToggleQualitySetting.High: {
                        Bloom.EnableBloom = true;
                        Bloom.UseLowQualityBloom = false;
                        break;
                    }
                }
            }

            if (m_cameraAllowsBloom && Bloom) {
                Bloom.enabled = true;
                Bloom.EnableChromaticAberration = cameraQualitySettings.ChromaticAberration;
                // Vignetting has no setting of its own and follows the chromatic aberration
                // toggle.
                Bloom.EnableVignetting = cameraQualitySettings.ChromaticAberration;
            }
            if (m_cameraAllowsBloom && Bloom) {
                Bloom.EnableDithering = cameraQualitySettings.Dithering;
            }
            // Glare is on only when bloom is High. With bloom Low or Off, glare is disabled.
            if (m_cameraAllowsGlare && Glare) {
                //Currently bloom is the distort quality control for the glare effect
                Glare.enabled = cameraQualitySettings.Bloom == DualLevelToggleQualitySetting.High;
            }
        }

        /// <summary>
        /// Maps display gamma from 0–100 to a factor from 0.5 to 1.5. For example, 50 gives 1.0 and
        /// 100 gives 1.5. Values outside 0–100 are clamped by Mathf.Lerp.
        /// </summary>
        private void ApplySettings() {
            if (Bloom && SettingsManager.Instance && SettingsManager.Instance.SettingsHaveBeenLoaded) {
                float gammaAdjustment = Mathf.Lerp(0.5f, 1.5f, SettingsManager.Instance.DisplaySettings.GammaAdjustment / 100.0f);
                Bloom.GammaAdjustment = gammaAdjustment;
            }
        }
    }
}
