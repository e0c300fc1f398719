/*
 * SetBanglaMessageBox must be called on the thread that shows the message boxes. It installs one
 * CBT hook for that thread, and every dialog activated there afterwards passes through
 * CbtHookProc. The caption fields are read at each activation, so changing them affects the next
 * message box.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace System.Windows
{
    /// <summary>
    /// Gives the buttons of the standard message boxes Bangla captions: a hook on the UI thread renames
    /// the buttons of each message box dialog when it is activated.
    /// </summary>
    public static class MessageBoxManager
    {
        public static string OK = "ঠিক আছে", Cancel = "বাতিল", Abort = "বন্ধ করুন", Retry = "আবার চেষ্টা", Ignore = "উপেক্ষা", Yes = "হ্যাঁ", No = "না";

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        private const int WH_CBT = 5, HCBT_ACTIVATE = 5, IDC_MESSAGETEXT = 0xFFFF;
        /// <summary>
        /// Keeping the delegate in a static field stops the garbage collector from reclaiming it
        /// while user32 still calls it through the hook.
        /// </summary>
        private static readonly HookProc cbtHookProc = CbtHookProc;
        /// <summary>
        /// One handle per thread, so Unregister removes the hook only when called on the thread
        /// that installed it.
        /// </summary>
        [ThreadStatic] private static IntPtr hHook;

        [DllImport("user32.dll")] private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
        [DllImport("user32.dll")] private static extern bool UnhookWindowsHookEx(IntPtr idHook);
        [DllImport("user32.dll")] private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("user32.dll")] private static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern bool SetDlgItemText(IntPtr hDlg, int nIDDlgItem, string lpString);
        [DllImport("kernel32.dll")] private static extern int GetCurrentThreadId();

        public static void SetBanglaMessageBox()
        {
            if (hHook == IntPtr.Zero)
                hHook = SetWindowsHookEx(WH_CBT, cbtHookProc, IntPtr.Zero, GetCurrentThreadId());
        }

        public static void Unregister()
        {
            if (hHook == IntPtr.Zero) return;
            UnhookWindowsHookEx(hHook);
            hHook = IntPtr.Zero;
        }

        private static IntPtr CbtHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HCBT_ACTIVATE)
            {
                StringBuilder className = new StringBuilder(16);
                GetClassName(wParam, className, className.Capacity);
                // "#32770" is the standard dialog class, and the presence of the message text
                // control tells a message box apart from other dialogs of that class.
                if (className.ToString() == "#32770" && GetDlgItem(wParam, IDC_MESSAGETEXT) != IntPtr.Zero)
                {
                    string[] captions = { OK, Cancel, Abort, Retry, Ignore, Yes, No };
                    // Ids 1 to 7 are IDOK, IDCANCEL, IDABORT, IDRETRY, IDIGNORE, IDYES and IDNO,
                    // matching the order of captions, so id 6 gets Yes.
                    for (int id = 1; id <= captions.Length; id++)
                        SetDlgItemText(wParam, id, captions[id - 1]);
                }
            }
            // The next hook is always called, so other hooks on the thread still see the event.
            return CallNextHookEx(hHook, nCode, wParam, lParam);
        }
    }
}
