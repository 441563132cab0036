/*
 * Subscribes a Light-bearing object to QualitySettingsManager changes and reads the general
 * quality settings on start and after each change.
 */
using Fentera.Quality.Models;
using Fentera.Settings.Models;

using UnityEngine;

namespace Fentera.Quality {
    [RequireComponent(typeof(Light))]
    public class LightQualityManager : MonoBehaviour {
        /// <summary>
        /// If the quality manager does not exist at Start, the component disables itself and never
        /// subscribes. Unlike CameraQualityManager, it does not wait for the manager.
        /// </summary>
        private void Start() {
            if (QualitySettingsManager.Instance == null) {
                enabled = false;
                return;
            }

            QualitySettingsManager.Instance.OnSettingsChanged += ApplySettings;

            ApplySettings();
        }

        private void OnDestroy() {
            if( QualitySettingsManager.Instance ) {
                QualitySettingsManager.Instance.OnSettingsChanged -= ApplySettings;
            }
        }

        private void ApplySettings() {
            GeneralQualitySettings settings = QualitySettingsManager.Instance.GeneralSettings;
        }
    }
}
