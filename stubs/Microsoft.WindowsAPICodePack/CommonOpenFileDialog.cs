// Stand-in for Microsoft.WindowsAPICodePack.Dialogs: CommonOpenFileDialog as a folder picker, handing on to
// the framework's folder dialog (System.Windows.Forms.FolderBrowserDialog).
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            // IsFolderPicker is ignored: this always picks a folder, whereas the real dialog picks
            // files unless IsFolderPicker is set.
            using (var dialog = new FolderBrowserDialog { ShowNewFolderButton = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
