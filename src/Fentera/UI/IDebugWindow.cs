namespace Fentera.UI
{
    /// <summary>
    /// A window of the debug menu.
    /// </summary>
    public interface IDebugWindow
    {
        void Initialize();
        bool IsAvailable();
        void OnSelected();
        void Update(bool a_isSelected);
        void Draw(bool a_isSelected);
        /// <summary>
        /// DebugMenu ignores the returned value.
        /// </summary>
        bool HandleInput(DebugGUIInputAction a_inputAction);
    }
}
