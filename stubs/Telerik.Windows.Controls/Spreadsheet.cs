// Stand-in for Telerik UI for WPF: the spreadsheet control's message event.
using System;
using System.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet;

namespace Telerik.Windows.Controls.Spreadsheet
{
    /// <summary>A message the spreadsheet is about to show; IsHandled keeps it from showing.</summary>
    public partial class MessageShowingEventArgs : EventArgs
    {
        public MessageShowingEventArgs(string content)
        {
            this.Content = content;
        }

        public string Content { get; }

        public bool IsHandled { get; set; }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>A spreadsheet: shows the active worksheet of its workbook.</summary>
    public partial class RadSpreadsheet : Control
    {
        public event EventHandler ActiveSheetEditorChanged;

        public event EventHandler<MessageShowingEventArgs> MessageShowing;
    }
}
