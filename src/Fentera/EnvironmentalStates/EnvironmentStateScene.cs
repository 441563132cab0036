using System;

namespace Fentera.EnvironmentalStates
{
    // An environment state that lives in a scene of its own, loaded additively from an asset bundle.
    [Serializable]
    public class EnvironmentStateScene
    {
        public string Name;
        public EnvironmentStateType Type;
        public EnvironmentStateCaravanType CaravanType;
        // The bundle reference of the scene (AssetBundleManager.RefToBundleAndAsset).
        public string AdditiveScene;

        // The name of the loaded scene: the scene asset's file name.
        public string SceneName
        {
            get
            {
                // A null or empty reference gives a null name, never an empty string.
                if (string.IsNullOrEmpty(AdditiveScene))
                {
                    return null;
                }
                // as the manager loads it: the asset part of the reference
                string bundleName;
                string assetName;
                AssetBundleManager.RefToBundleAndAsset(AdditiveScene, out bundleName, out assetName);
                // Directory and extension are dropped, so an asset part of "Scenes/Forest.unity"
                // gives "Forest".
                return System.IO.Path.GetFileNameWithoutExtension(assetName);
            }
        }
    }
}
