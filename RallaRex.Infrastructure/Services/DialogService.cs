/*
 * Forwards every dialog call unchanged to another IDialogAware assigned through the View property.
 * It adds no logic of its own, so every result is exactly what View returns.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Infrastructure.Services
{
    public class DialogService : IDialogService, IDialogAware
    {
        public bool? ConfirmDialog(string header, string message, string okButtonContent, string noButtonContent)
        {
            return View.ConfirmDialog(header, message, okButtonContent, noButtonContent);
        }

        public bool? ContentDialog(string header, Type contentType, Dictionary<string, object> parameters = null)
        {
            return View.ContentDialog(header, contentType, parameters);
        }

        public bool? AlertDialog(string header, string message)
        {
            return View.AlertDialog(header, message);
        }

        /// <summary>
        /// The tuple order differs: the prompt returns the result first, while the file dialogs
        /// return the file name first.
        /// </summary>
        public (bool? result, string input) PromptDialog(string header, string message, string okButtonContent, string noButtonContent)
        {
            return View.PromptDialog(header, message, okButtonContent, noButtonContent);
        }

        public (string fileName, bool? result) OpenFileDialog(string initialDirectory = null, string filter = null)
        {
            return View.OpenFileDialog(initialDirectory, filter);
        }

        public (string[] fileNames, bool? result) OpenFilesDialog(string initialDirectory = null, string filter = null)
        {
            return View.OpenFilesDialog(initialDirectory, filter);
        }

        public (string fileName, bool? result) SaveFileDialog(string initialDirectory = null, string initialFileName = null, string filter = null, string defaultEx = null)
        {
            return View.SaveFileDialog(initialDirectory, initialFileName, filter, defaultEx);
        }

        /// <summary>
        /// View must be set before any dialog method is called, or the forwarded call throws
        /// NullReferenceException. The getter is private, so other code can only replace it.
        /// </summary>
        public IDialogAware View { private get; set; }
    }
}
