/*
 * Adapts a stored CollectedFile record into a bindable view model. Its serial number, timestamp
 * and type name become change-notifying properties, and its raw bytes are decoded into a WPF
 * bitmap once, during construction.
 */
using RallaRex.Database.Interfaces.Model;

using ReactiveUI;

using System;
using System.Windows.Media.Imaging;

namespace RallaRex.Module.Teardown.ViewModels.Wrappers
{
	public class CollectedImageViewModelWrapper : ReactiveObject
	{
		private string _serialNumber;
		private DateTime _FileTimestamp;
		private string _fileTypeName;
		private BitmapImage _fileImage;

		public CollectedImageViewModelWrapper(CollectedFile entity)
		{

			this.SerialNumber = entity.SerialNumber;
			this.FileTimestamp = entity.FileTimestamp;
			this.FileTypeName = entity.FileTypeName;
			// Creation and cache options must be set between BeginInit and EndInit. EndInit starts
			// loading from the MemoryStream wrapped around FileBinary, and a null FileBinary makes
			// the MemoryStream constructor throw before the bitmap is initialised.
			this.FileImage = new BitmapImage();
			this.FileImage.BeginInit();
			this.FileImage.CreateOptions = BitmapCreateOptions.None;
			this.FileImage.CacheOption = BitmapCacheOption.Default;
			this.FileImage.StreamSource = new System.IO.MemoryStream(entity.FileBinary);
			this.FileImage.EndInit();
		}

		public String SerialNumber
		{
			get => this._serialNumber;
			set => this.RaiseAndSetIfChanged(ref this._serialNumber, value);
		}

		public DateTime FileTimestamp
		{
			get => this._FileTimestamp;
			set => this.RaiseAndSetIfChanged(ref this._FileTimestamp, value);
		}

		public String FileTypeName
		{
			get => this._fileTypeName;
			set => this.RaiseAndSetIfChanged(ref this._fileTypeName, value);
		}

		public BitmapImage FileImage
		{
			get => this._fileImage;
			set => this.RaiseAndSetIfChanged(ref this._fileImage, value);
		}
	}
}
