/*
 * Copy stores an object on the clipboard as JSON built with the injected default settings and
 * keeps that JSON text. The constructor hooks the main window's message handler and joins the
 * Win32 clipboard viewer chain, so WinProc sees each clipboard change. When the clipboard text
 * matches the kept JSON, ContentChanged deserializes it and records the resulting runtime type in
 * ElementType. Paste later rebuilds an object from the kept JSON as that type. Delete only
 * publishes its argument to DeleteObservable subscribers.
 */
using System;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Interop;
using Newtonsoft.Json;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;

namespace RallaRex.View.Infrastructure
{
    public class CopyPasteService : ICopyPasteService
    {
        private readonly IJsonSettings _settings;
        /// <summary>
        /// Emits each object handed to Delete; nothing in this class subscribes to it.
        /// </summary>
        private readonly Subject<object> _deleteSubject = new Subject<object>();
        /// <summary>
        /// Last JSON text written by Copy, used both to recognise our own clipboard content and as
        /// the source for Paste.
        /// </summary>
        private string _serializedOriginal;
        /// <summary>
        /// Next window in the clipboard viewer chain, to which chain messages must be passed on.
        /// </summary>
        private IntPtr _hWndNextViewer;

        public CopyPasteService(IJsonSettings settings)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            // Requires the application's main window to exist and have a window handle, otherwise
            // there is no message hook to attach.
            var interopHelper = new WindowInteropHelper(Application.Current.MainWindow);
            var hwndSource = HwndSource.FromHwnd(interopHelper.Handle);
            if (hwndSource == null) throw new ArgumentNullException(nameof(interopHelper.Handle));
            hwndSource.AddHook(WinProc);
            // SetClipboardViewer returns the previous head of the chain, which becomes the window
            // this one forwards to.
            _hWndNextViewer = ClipboardWin32.SetClipboardViewer(hwndSource.Handle);
        }

        private IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,ref bool handled)
        {
            var WM_DESTROY = 0x0002;

            // When the window goes away it leaves the chain, linking its predecessor to our next
            // viewer.
            if (msg == WM_DESTROY)
            {
                ClipboardWin32.ChangeClipboardChain(hwnd, _hWndNextViewer);
                return IntPtr.Zero;
            }

            if (msg == ClipboardWin32.WmChangeClipboardChain)
            {
                // If the window leaving the chain (wParam) is our successor, its successor
                // (lParam) replaces it; otherwise the message is passed down the chain.
                if (wParam == _hWndNextViewer)
                    _hWndNextViewer = lParam;
                else if (_hWndNextViewer != IntPtr.Zero)
                    ClipboardWin32.SendMessage(_hWndNextViewer, msg, wParam, lParam);

                return IntPtr.Zero;
            }

            if (msg != ClipboardWin32.WmDrawClipboard) return IntPtr.Zero;
            // Process the change locally before forwarding it, so every viewer in the chain is
            // notified.
            ContentChanged(_settings.Default);
            ClipboardWin32.SendMessage(_hWndNextViewer, msg, wParam, lParam);
            return IntPtr.Zero;
        }

        private void ContentChanged(JsonSerializerSettings settings)
        {
            if (!Clipboard.ContainsText()) return;
            try
            {
                var copied = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(copied)) return;
                // Text placed by other programs, or by a different copy, does not match the kept
                // JSON, so ElementType keeps its previous value.
                if (!string.Equals(copied, _serializedOriginal, StringComparison.Ordinal)) return;

                var deserialized = JsonConvert.DeserializeObject(copied, settings);
                ElementType = deserialized?.GetType();
            }
            catch { /* ignored */ }
        }

        public Type ElementType { get; private set; }

        public void Copy(object obj)
        {
            _serializedOriginal = JsonConvert.SerializeObject(obj, _settings.Default);
            Clipboard.SetText(_serializedOriginal);
        }

        public object Paste() => JsonConvert.DeserializeObject(_serializedOriginal, ElementType, _settings.Default);

        public void Delete(object obj) => _deleteSubject.OnNext(obj);

        public IObservable<object> DeleteObservable => _deleteSubject;
    }
}
