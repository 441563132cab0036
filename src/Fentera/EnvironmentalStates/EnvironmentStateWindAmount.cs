namespace Fentera.EnvironmentalStates
{
    // How hard the wind of an environment state blows (EnvironmentStateManager sets the shaders' wind from it).
    public enum EnvironmentStateWindAmount
    {
        /// <summary>
        /// Declared in rising strength. The implicit values run from 0 to 3, so reordering changes
        /// them.
        /// </summary>
        None,
        Low,
        Medium,
        High,
    }
}
