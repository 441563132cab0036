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
            get { return string.IsNullOrEmpty(AdditiveScene) ? null : System.IO.Path.GetFileNameWithoutExtension(AdditiveScene); }
        }
    }
}
