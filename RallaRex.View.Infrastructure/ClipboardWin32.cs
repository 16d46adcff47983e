/*
 * Declares the Win32 calls and window messages of the clipboard viewer chain. A window joins the
 * chain with SetClipboardViewer, passes messages on to the next viewer with SendMessage, and
 * leaves with ChangeClipboardChain.
 */
using System;
using System.Runtime.InteropServices;

namespace RallaRex.View.Infrastructure
{
    internal static class ClipboardWin32
    {
        internal const int WmDrawClipboard = 0x0308;
        /// <summary>
        /// The extra leading zero does not change the value, which is 0x30D.
        /// </summary>
        internal const int WmChangeClipboardChain = 0x0030D;

        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
    }
}
