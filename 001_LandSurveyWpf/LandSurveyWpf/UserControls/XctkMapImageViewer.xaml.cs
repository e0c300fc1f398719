using System.Windows.Controls;

namespace LandSurveyWpf.UserControls
{
    /// <summary>
    /// Map image viewer: MapImg1 shows the map, zoomed by slider1; MapImg1NS holds the "no map" image
    /// that the screens put back when a map is cleared.
    /// </summary>
    public partial class XctkMapImageViewer : UserControl
    {
        public XctkMapImageViewer()
        {
            // Creates MapImg1, MapImg1NS and slider1; they are null until this runs.
            InitializeComponent();
        }
    }
}
