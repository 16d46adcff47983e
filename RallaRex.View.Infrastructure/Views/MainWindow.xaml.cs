/*
 * Serves as the application's main WPF window and as the host through which dialogs are shown. The
 * constructor hands the window to the dialog service as its View, makes it the owner of the shared
 * content dialog window, and attaches the region manager to that dialog window. The alert, prompt
 * and confirm methods build Telerik dialogs and copy their outcome into locals from the Closed
 * callback. ContentDialog navigates a view into a region of the shared dialog window before
 * showing it. The file methods wrap Ookii dialogs and return the chosen path or paths alongside
 * the dialog result.
 */
namespace RallaRex.View.Infrastructure.Views
{
    using Ookii.Dialogs.Wpf;
    using RallaRex.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Telerik.Windows.Controls;
    using Prism.Regions;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IDialogAware
    {
        /// <summary>
        /// Used by ContentDialog to navigate into the region that lives inside the content dialog
        /// window.
        /// </summary>
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// A single injected instance that ContentDialog reuses for every content dialog; its
        /// header and region content are replaced on each call.
        /// </summary>
        private readonly ContentDialogWindow _contentDialogWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow" /> class.
        /// </summary>
        /// <param name="regionManager">The region manager.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="contentDialogWindow">The content dialog window.</param>
        public MainWindow(IRegionManager regionManager,
            IDialogService dialogService,
            ContentDialogWindow contentDialogWindow)
        {
            // Loads the XAML first, so the window's content exists before the wiring below runs.
            this.InitializeComponent();
            this._regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
            this._contentDialogWindow = contentDialogWindow ?? throw new ArgumentNullException(nameof(contentDialogWindow));

            // If this check fails, the two fields above have already been assigned, but the
            // exception still aborts construction.
            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            // After this assignment, the dialog service can reach the Alert, Prompt, Confirm,
            // Content and file dialog methods on this window.
            dialogService.View = this;

            // Owning the dialog window makes it stay tied to this window, and lets the next line
            // center it over this window.
            this._contentDialogWindow.Owner = this;
            this._contentDialogWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            // Attaches the region manager to the dialog window, which is not part of this window's
            // visual tree, so its regions, including the one ContentDialog targets, can be
            // registered. UpdateRegions then processes those pending registrations.
            RegionManager.SetRegionManager(this._contentDialogWindow, regionManager);
            RegionManager.UpdateRegions();
        }

        /// <summary>
        /// Shows the alert dialog.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="message">The message.</param>
        public bool? AlertDialog(string header, string message)
        {
            // Remains null unless the Closed handler has run before the return below.
            bool? dialogResults = null;

            RadWindow.Alert(new DialogParameters
            {
                Header = header,
                Content = new TextBlock
                {
                    Text = message,
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Width = 400,
                },
                DialogStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                Owner = this,
                Closed = (sender, args) =>
                {
                    // Stores the outcome through the closure, because the Alert call itself
                    // returns nothing.
                    dialogResults = args.DialogResult;
                },
            });

            return dialogResults;
        }

        /// <summary>
        /// Shows the prompt dialog.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="message">The message.</param>
        /// <param name="okButtonContent">Content of the ok button.</param>
        /// <param name="noButtonContent">Content of the cancel button.</param>
        public (bool?, string) PromptDialog(string header, string message, string okButtonContent, string noButtonContent)
        {
            bool? dialogResults = null;
            // Starts empty, so a caller gets an empty string rather than null when Closed has not
            // set it.
            string promptResult = string.Empty;

            RadWindow.Prompt(new DialogParameters
            {
                Header = header,
                Content = new TextBlock
                {
                    Text = message,
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    MaxWidth = 300,
                },
                OkButtonContent = okButtonContent,
                CancelButtonContent = noButtonContent,
                DialogStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                Owner = this,
                Closed = (sender, args) =>
                {
                    // Searches the closed dialog for a password box, so a password-style prompt is
                    // read the same way as a text prompt.
                    var passwordBox = ((RadWindow)sender).FindChildByType<RadPasswordBox>();
                    dialogResults = args.DialogResult;
                    // When a password box is found, its Password is returned and PromptResult is
                    // ignored. For example, if a box holds the password typed by the user, that
                    // text becomes the second tuple item.
                    promptResult = passwordBox != null ? passwordBox.Password : args.PromptResult;
                },
            });

            return (dialogResults, promptResult);
        }

        /// <summary>
        /// Shows the confirm dialog.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="message">The message.</param>
        /// <param name="okButtonContent">Content of the ok button.</param>
        /// <param name="noButtonContent">Content of the cancel button.</param>
        public bool? ConfirmDialog(string header, string message, string okButtonContent, string noButtonContent)
        {
            // As with the other dialogs, the Closed handler is the only code that sets this value.
            bool? dialogResults = null;

            RadWindow.Confirm(new DialogParameters
            {
                Header = header,
                Content = new TextBlock
                {
                    Text = message,
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    MaxWidth = 400,
                },
                OkButtonContent = okButtonContent,
                CancelButtonContent = noButtonContent,
                DialogStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                Owner = this,
                Closed = (sender, args) =>
                {
                    dialogResults = args.DialogResult;
                },
            });

            return dialogResults;
        }

        /// <summary>
        /// Shows the content dialog.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="parameters">The parameters.</param>
        public bool? ContentDialog(string header, Type contentType, Dictionary<string, object> parameters = null)
        {
            // Overwrites the header left by any previous call, because the window instance is
            // shared.
            this._contentDialogWindow.Header = header;

            // The view is located by its type's full name as a relative URI, so the navigation
            // target has to be registered under that name. A null contentType throws here.
            string uri = contentType.FullName;
            var navigationParameters = new NavigationParameters();

            // Add parameters to navigation parameters
            if (parameters != null)
            {
                // Copies each entry into Prism navigation parameters. A null dictionary leaves the
                // parameters empty.
                foreach (KeyValuePair<string, object> p in parameters)
                {
                    navigationParameters.Add(p.Key, p.Value);
                }
            }

            // Navigation has to happen before ShowDialog, because ShowDialog does not return until
            // the window closes.
            this._regionManager.RequestNavigate("ContentDialogRegion", new Uri(uri, UriKind.Relative), navigationParameters);

            this._contentDialogWindow.ShowDialog();

            // Read after ShowDialog has returned, so it reflects how the dialog window was closed.
            return this._contentDialogWindow.DialogResult;
        }

        /// <summary>
        /// Open a file.
        /// </summary>
        /// <param name="initialDirectory">The initial directory.</param>
        /// <param name="filter">The filter.</param>
        public (string, bool?) OpenFileDialog(string initialDirectory = null, string filter = null)
        {
            // A null or whitespace filter falls back to a single all-files entry.
            var openFileDialog = new VistaOpenFileDialog
            {
                Filter = string.IsNullOrWhiteSpace(filter) ? "All files (*.*)|*.*" : filter,
                InitialDirectory = initialDirectory,
            };

            // Passing this window as the owner makes the dialog modal to it.
            bool? result = openFileDialog.ShowDialog(this);

            // FileName is returned whatever the result, so callers should check the bool before
            // using the path.
            return (openFileDialog.FileName, result);
        }

        /// <summary>
        /// Open files.
        /// </summary>
        /// <param name="initialDirectory">The initial directory.</param>
        /// <param name="filter">The filter.</param>
        public (string[], bool?) OpenFilesDialog(string initialDirectory = null, string filter = null)
        {
            // Same defaults as OpenFileDialog, but with multiple selection enabled.
            var openFileDialog = new VistaOpenFileDialog
            {
                Filter = string.IsNullOrWhiteSpace(filter) ? "All files (*.*)|*.*" : filter,
                InitialDirectory = initialDirectory,
                Multiselect = true,
            };

            bool? result = openFileDialog.ShowDialog(this);

            // Returns every selected path. As with the single-file version, callers should check
            // the result first.
            return (openFileDialog.FileNames, result);
        }

        /// <summary>
        /// Save a file.
        /// </summary>
        /// <param name="initialDirectory">The initial directory.</param>
        /// <param name="initialFileName">The initial filename.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="defaultExt">The default extension.</param>
        public (string, bool?) SaveFileDialog(string initialDirectory = null, string initialFileName = null, string filter = null, string defaultExt = null)
        {
            // Blank arguments fall back to "*.*" for the extension and to all files for the
            // filter. Null directory and file name values are passed straight through.
            var saveFileDialog = new VistaSaveFileDialog
            {
                AddExtension = true,
                CheckPathExists = true,
                DefaultExt = string.IsNullOrWhiteSpace(defaultExt) ? "*.*" : defaultExt,
                FileName = initialFileName,
                Filter = string.IsNullOrWhiteSpace(filter) ? "All files (*.*)|*.*" : filter,
                InitialDirectory = initialDirectory,
                OverwritePrompt = true,
            };

            // OverwritePrompt and CheckPathExists make the dialog itself confirm overwrites and
            // check the target path before returning.
            bool? result = saveFileDialog.ShowDialog(this);

            return (saveFileDialog.FileName, result);
        }
    }
}
