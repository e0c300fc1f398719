// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit): MessageBox.Show, handing on to the framework's
// System.Windows.MessageBox with the same arguments.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // This stub shows the framework's system dialog. The toolkit's MessageBox draws its
            // own WPF window.
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon, defaultResult);
        }
    }
}
