/*
 * Contract for modal dialogs: confirm, alert, content, prompt and file open or save. Each returns
 * a nullable bool result, paired with the typed input or chosen file names where there is one.
 */
using System;
using System.Collections.Generic;

namespace RallaRex.Interfaces
{
	public interface IDialogAware
	{
		bool? ConfirmDialog(string header, string message, string okButtonContent, string noButtonContent);
		/// <summary>
		/// Parameters defaults to null, so a caller may show a content type without passing any
		/// parameters.
		/// </summary>
		bool? ContentDialog(string header, Type contentType, Dictionary<string, object> parameters = null);
		bool? AlertDialog(string header, string message);
		(bool? result, string input) PromptDialog(string header, string message, string okButtonContent, string noButtonContent);
		(string fileName, bool? result) OpenFileDialog(string initialDirectory = null, string filter = null);
		(string[] fileNames, bool? result) OpenFilesDialog(string initialDirectory = null, string filter = null);
		(string fileName, bool? result) SaveFileDialog(string initialDirectory = null, string initialFileName = null, string filter = null, string defaultEx = null);
	}
}
