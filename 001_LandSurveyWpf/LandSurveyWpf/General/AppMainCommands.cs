using System.Windows.Input;

namespace LandSurveyWpf.General
{
    /// <summary>Keyboard commands of the main window: zoom in/out (Ctrl+plus / Ctrl+minus) and the menu (Ctrl+M).</summary>
    public static class AppMainCommands
    {
        /// <summary>
        /// Routed commands carry no logic of their own. The window that binds them decides what
        /// each one does.
        /// </summary>
        public static readonly RoutedCommand SliderZoom = new RoutedCommand("SliderZoom", typeof(AppMainCommands));
        public static readonly RoutedCommand ShowMenu = new RoutedCommand("ShowMenu", typeof(AppMainCommands));
    }
}
