// Stands in for Ookii.Dialogs.Wpf: the Vista-style open and save file dialogs, shown through Microsoft.Win32's dialogs.
using System.Windows;
using Microsoft.Win32;

namespace Ookii.Dialogs.Wpf
{
    /// <summary>
    /// Modal open-file dialog; true when a file was chosen, false when cancelled.
    /// </summary>
    public class VistaOpenFileDialog
    {
        public string Filter { get; set; }

        public string InitialDirectory { get; set; }

        public bool Multiselect { get; set; }

        public string FileName { get; set; }

        public string[] FileNames { get; private set; } = new string[0];

        public bool? ShowDialog()
        {
            return ShowDialog(null);
        }

        public bool? ShowDialog(Window owner)
        {
            var dialog = new OpenFileDialog
            {
                Filter = Filter,
                Multiselect = Multiselect,
                FileName = FileName ?? string.Empty,
            };
            if (!string.IsNullOrEmpty(InitialDirectory)) dialog.InitialDirectory = InitialDirectory;

            bool? result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            FileName = dialog.FileName;
            FileNames = dialog.FileNames;
            return result == true;
        }
    }

    /// <summary>
    /// Modal save-file dialog; true when a file was chosen, false when cancelled.
    /// </summary>
    public class VistaSaveFileDialog
    {
        public bool AddExtension { get; set; } = true;

        public bool CheckPathExists { get; set; } = true;

        public string DefaultExt { get; set; }

        public string FileName { get; set; }

        public string Filter { get; set; }

        public string InitialDirectory { get; set; }

        public bool OverwritePrompt { get; set; } = true;

        /// <summary>
        /// Unlike Ookii's save dialog, this stub has only the overload that takes an owner; a null
        /// owner shows the Microsoft.Win32 dialog through its parameterless ShowDialog.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            var dialog = new SaveFileDialog
            {
                AddExtension = AddExtension,
                CheckPathExists = CheckPathExists,
                DefaultExt = DefaultExt,
                FileName = FileName ?? string.Empty,
                Filter = Filter,
                OverwritePrompt = OverwritePrompt,
            };
            if (!string.IsNullOrEmpty(InitialDirectory)) dialog.InitialDirectory = InitialDirectory;

            bool? result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            FileName = dialog.FileName;
            return result == true;
        }
    }
}
