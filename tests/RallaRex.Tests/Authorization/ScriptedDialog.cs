/*
 * Test double for IDialogAware that returns a preset answer to every password prompt and records
 * the header of each alert in order. A test sets PromptAnswer beforehand and reads Alerts
 * afterwards; every other dialog throws.
 */
using System;
using System.Collections.Generic;
using RallaRex.Interfaces;

namespace RallaRex.Tests.Authorization
{
    /// <summary>
    /// Answers the password prompt as scripted and records the alerts shown.
    /// </summary>
    internal sealed class ScriptedDialog : IDialogAware
    {
        public (bool?, string) PromptAnswer { get; set; }
        public List<string> Alerts { get; } = new List<string>();

        /// <summary>
        /// All arguments are ignored and whatever tuple PromptAnswer holds at call time is
        /// returned, which is (null, null) when it was never set.
        /// </summary>
        public (bool? result, string input) PromptDialog(string header, string message, string okButtonContent, string noButtonContent) => PromptAnswer;

        public bool? AlertDialog(string header, string message)
        {
            // Only the header is kept; the message is dropped.
            Alerts.Add(header);
            return true;
        }

        /// <summary>
        /// Unsupported dialogs throw NotSupportedException, so a code path that opens one
        /// unexpectedly fails the test instead of receiving a made-up answer.
        /// </summary>
        public bool? ConfirmDialog(string header, string message, string okButtonContent, string noButtonContent) => throw new NotSupportedException();
        public bool? ContentDialog(string header, Type contentType, Dictionary<string, object> parameters = null) => throw new NotSupportedException();
        public (string fileName, bool? result) OpenFileDialog(string initialDirectory = null, string filter = null) => throw new NotSupportedException();
        public (string[] fileNames, bool? result) OpenFilesDialog(string initialDirectory = null, string filter = null) => throw new NotSupportedException();
        public (string fileName, bool? result) SaveFileDialog(string initialDirectory = null, string initialFileName = null, string filter = null, string defaultEx = null) => throw new NotSupportedException();
    }
}
