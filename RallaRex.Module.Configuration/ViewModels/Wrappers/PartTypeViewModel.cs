/*
 * Wraps a PartType record for editing and holds the IsSyncMaster and IsActive flags as strings.
 * GetModel converts those strings back with Convert.ToBoolean. One constructor starts a new,
 * active part in a given family; the other copies an existing record. GetModel returns a new
 * PartType stamped with DateTime.Now.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
	public class PartTypeViewModel : ReactiveObject, IModelWrapper<PartType>
	{
		public PartTypeViewModel(short partTypeFamilyId)
		{
			PartTypeFamilyId = partTypeFamilyId;
			// bool.ToString gives "True", which Convert.ToBoolean parses back. IsSyncMaster is
			// left null here, and GetModel turns that into false.
			IsActive = true.ToString();
		}

		/// <summary>
		/// Throws ArgumentNullException for a null record. The flags are stored in their string
		/// form so that GetModel can parse them back.
		/// </summary>
		public PartTypeViewModel(PartType partType)
		{
			if (null == partType)
			{
				throw new ArgumentNullException(nameof(partType));
			}

			PartTypeId = partType.PartTypeId;
			PartTypeFamilyId = partType.PartTypeFamilyId;
			PartNumber = partType.PartNumber;
			CustomerPartNumber = partType.CustomerPartNumber;
			Revision = partType.Revision;
			PartDesc = partType.PartDesc;
			IsSyncMaster = partType.IsSyncMaster.ToString();
			IsActive = partType.IsActive.ToString();
		}

		private short _partTypeId;
		[Display (Name = "Part Type Identifier")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short PartTypeId
		{
			get { return _partTypeId; }
			set { this.RaiseAndSetIfChanged(ref _partTypeId, value); }
		}

		private short _partTypeFamilyId;
		[Display (Name = "Part Type Family Identifier")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short PartTypeFamilyId
		{
			get { return _partTypeFamilyId; }
			set { this.RaiseAndSetIfChanged(ref _partTypeFamilyId, value); }
		}

		private string _partNumber;
		[Display (Name = "Part Number")]
		[Required (AllowEmptyStrings = false)]
		public string PartNumber
		{
			get { return _partNumber; }
			set { this.RaiseAndSetIfChanged(ref _partNumber, value); }
		}

		private string _customerPartNumber;
		[Display (Name = "Customer Part Number")]
		public string CustomerPartNumber
		{
			get { return _customerPartNumber; }
			set { this.RaiseAndSetIfChanged(ref _customerPartNumber, value); }
		}

		private string _revision;
		[Display (Name = "Revision Number")]
		public string Revision
		{
			get { return _revision; }
			set { this.RaiseAndSetIfChanged(ref _revision, value); }
		}

		private string _partDesc;
		[Display (Name = "Part Description")]
		[Required (AllowEmptyStrings = false)]
		public string PartDesc
		{
			get { return _partDesc; }
			set { this.RaiseAndSetIfChanged(ref _partDesc, value); }
		}

		/// <summary>
		/// Held as text. Convert.ToBoolean in GetModel accepts "True" or "False" in any letter case
		/// and maps null to false. It throws FormatException for any other string.
		/// </summary>
		private string _isSyncMaster;
		[Display (Name = "Synchronization Master")]
		public string IsSyncMaster
		{
			get { return _isSyncMaster; }
			set { this.RaiseAndSetIfChanged(ref _isSyncMaster, value); }
		}

		private string _isActive;
		[Display (Name = "Active")]
		public string IsActive
		{
			get { return _isActive; }
			set { this.RaiseAndSetIfChanged(ref _isActive, value); }
		}

		/// <summary>
		/// The string flags are parsed here. A value edited to something like "yes" makes this call
		/// throw instead of returning a model.
		/// </summary>
		public PartType GetModel()
		{
			return new PartType
			{
				PartTypeId = this.PartTypeId,
				PartTypeFamilyId = this.PartTypeFamilyId,
				PartNumber = this.PartNumber,
				CustomerPartNumber = this.CustomerPartNumber,
				Revision = this.Revision,
				PartDesc = this.PartDesc,
				LastTimestamp = DateTime.Now,
				IsSyncMaster = Convert.ToBoolean(this.IsSyncMaster),
				IsActive = Convert.ToBoolean(this.IsActive)
			};
		}
	}
}
