/*
 * Declares what a splash screen must accept: status messages, then a load-complete signal.
 */
using System.Windows;
using System.Windows.Controls;

namespace LandSurveyWpf.General
{
    public interface ISplashScreen
    {
        void AddMessage(string message);
        void LoadComplete();
    }
}
