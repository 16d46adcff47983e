/*
 * Edits a standard characteristic that is either text or numeric, using one wrapper for both
 * kinds. The TextStdChar constructor sets IsStdCharPrecisionReadOnly to true. The NumericStdChar
 * constructor sets it to false and also copies the precision, parent id, rundown number and the
 * four measurement-kind flags. GetModel reads that flag to decide which record type to build, so
 * the constructor overload that was called fixes the kind on the way back. Change notifications
 * are suppressed during each copy.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
	public class StdCharViewModel : ValidatingReactiveObject, IModelWrapper<TextStdChar>
	{
		/// <summary>
		/// Copies only the shared fields. Precision, parent id, rundown number and the measurement
		/// flags keep their defaults of null or false.
		/// </summary>
		public StdCharViewModel(TextStdChar stdChar)
		{
			if (null == stdChar)
			{
				throw new ArgumentNullException(nameof(stdChar));
			}

			using (SuppressChangeNotifications())
			{
				StdCharId = stdChar.StdCharId;
				StdCharName = stdChar.StdCharName;
				StdCharDesc = stdChar.StdCharDesc;

				// True marks a text characteristic. GetModel then builds a TextStdChar and leaves
				// out every numeric-only field.
				IsStdCharPrecisionReadOnly = true;
				IsDefiningStdChar = stdChar.IsDefiningStdChar;
				IsSecondaryStdChar = stdChar.IsSecondaryStdChar;
			}
		}

		public StdCharViewModel(NumericStdChar stdChar)
		{
			if (null == stdChar)
			{
				throw new ArgumentNullException(nameof(stdChar));
			}

			using (SuppressChangeNotifications())
			{
				StdCharId = stdChar.StdCharId;
				ParentStdCharId = stdChar.ParentStdCharId;
				StdCharName = stdChar.StdCharName;
				StdCharDesc = stdChar.StdCharDesc;
				StdCharPrecision = stdChar.StdCharPrecision;
				// False makes GetModel build a NumericStdChar from this wrapper.
				IsStdCharPrecisionReadOnly = false;
				IsDefiningStdChar = stdChar.IsDefiningStdChar;
				IsSecondaryStdChar = stdChar.IsSecondaryStdChar;
				RundownNumber = stdChar.RundownNumber;
				IsAngStdChar = stdChar.IsAngStdChar;
				IsTrqStdChar = stdChar.IsTrqStdChar;
				IsDistStdChar = stdChar.IsDistStdChar;
				IsForceStdChar = stdChar.IsForceStdChar;
			}
		}

		private short _stdCharId;
		[Display (Name = "Characteristic Identifier")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short StdCharId
		{
			get { return _stdCharId; }
			set { this.RaiseAndSetIfChanged(ref _stdCharId, value); }
		}

		private short? _parentStdCharId;
		[Display (Name = "Parent Characteristic Identifier")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short? ParentStdCharId
		{
			get { return _parentStdCharId; }
			set { this.RaiseAndSetIfChanged(ref _parentStdCharId, value); }
		}

		private string _stdCharName;
		[Display (Name = "Characteristic Name")]
		[Required (AllowEmptyStrings = false)]
		public string StdCharName
		{
			get { return _stdCharName; }
			set { this.RaiseAndSetIfChanged(ref _stdCharName, value); }
		}

		private string _stdCharDesc;
		[Display (Name = "Characteristic Description")]
		[Required (AllowEmptyStrings = false)]
		public string StdCharDesc
		{
			get { return _stdCharDesc; }
			set { this.RaiseAndSetIfChanged(ref _stdCharDesc, value); }
		}

		/// <summary>
		/// Range(0, 8) bounds an entered precision. For numeric characteristics, GetModel sends a
		/// null precision as 8.
		/// </summary>
		private byte? _stdCharPrecision;
		[Display (Name = "Characteristic Precision")]
		[Range (0, 8)]
		public byte? StdCharPrecision
		{
			get { return _stdCharPrecision; }
			set { this.RaiseAndSetIfChanged(ref _stdCharPrecision, value); }
		}

		/// <summary>
		/// This flag is the text/numeric switch that GetModel reads. Changing it after construction
		/// changes which record type is built.
		/// </summary>
		private bool _isStdCharPrecisionReadOnly;
		[Display (Name = "Is Text Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public bool IsStdCharPrecisionReadOnly
		{
			get { return _isStdCharPrecisionReadOnly; }
			set { this.RaiseAndSetIfChanged(ref _isStdCharPrecisionReadOnly, value); }
		}

		private bool _isDefiningStdChar;
		[Display (Name = "Is Defining Characteristic")]
		public bool IsDefiningStdChar
		{
			get { return _isDefiningStdChar; }
			set { this.RaiseAndSetIfChanged(ref _isDefiningStdChar, value); }
		}

		private bool _isSecondaryStdChar;
		[Display (Name = "Is Secondary Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public bool IsSecondaryStdChar
		{
			get { return _isSecondaryStdChar; }
			set { this.RaiseAndSetIfChanged(ref _isSecondaryStdChar, value); }
		}

		private bool _isDistStdChar;
		[Display (Name = "Is Distance Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public bool IsDistStdChar
		{
			get { return _isDistStdChar; }
			set { this.RaiseAndSetIfChanged(ref _isDistStdChar, value); }
		}

		private bool _isForceStdChar;
		[Display (Name = "Is Force Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public bool IsForceStdChar
		{
			get { return _isForceStdChar; }
			set { this.RaiseAndSetIfChanged(ref _isForceStdChar, value); }
		}

		/// <summary>
		/// A nullable number that is copied only for numeric characteristics and passed through by
		/// GetModel unchanged.
		/// </summary>
		private short? _rundownNumber;
		[Display (Name = "Is Rundown Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short? RundownNumber
		{
			get { return _rundownNumber; }
			set { this.RaiseAndSetIfChanged(ref _rundownNumber, value); }
		}

		private bool _isAngStdChar;
		[Display (Name = "Is Angle Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public bool IsAngStdChar
		{
			get { return _isAngStdChar; }
			set { this.RaiseAndSetIfChanged(ref _isAngStdChar, value); }
		}

		private bool _isTrqStdChar;
		[Display (Name = "Is Torque Characteristic")]
		[Browsable(false)]
		[ReadOnly (true)]
		public bool IsTrqStdChar
		{
			get { return _isTrqStdChar; }
			set { this.RaiseAndSetIfChanged(ref _isTrqStdChar, value); }
		}

		/// <summary>
		/// Example: a numeric wrapper with StdCharPrecision null and RundownNumber 2 returns a
		/// NumericStdChar with precision 8 and RundownNumber 2. Both branches build a new object
		/// stamped with DateTime.Now. The numeric record is returned through the TextStdChar return
		/// type.
		/// </summary>
		public TextStdChar GetModel()
		{
			if (!IsStdCharPrecisionReadOnly)
			{
				return new NumericStdChar
				{
					StdCharId = this.StdCharId,
					ParentStdCharId = this.ParentStdCharId,
					StdCharName = this.StdCharName,
					StdCharDesc = this.StdCharDesc,
					StdCharPrecision = this.StdCharPrecision ?? 8,
					IsDefiningStdChar = this.IsDefiningStdChar,
					IsSecondaryStdChar = this.IsSecondaryStdChar,
					RundownNumber = this.RundownNumber,
					IsAngStdChar = this.IsAngStdChar,
					IsTrqStdChar = this.IsTrqStdChar,
					IsDistStdChar = this.IsDistStdChar,
					IsForceStdChar = this.IsForceStdChar,
					LastTimestamp = DateTime.Now
				};
			}

			// The text record carries only the id, name, description and the defining and
			// secondary flags. ParentStdCharId is not copied even if it is set.
			return new TextStdChar
			{
				StdCharId = this.StdCharId,
				StdCharName = this.StdCharName,
				StdCharDesc = this.StdCharDesc,
				IsDefiningStdChar = this.IsDefiningStdChar,
				IsSecondaryStdChar = this.IsSecondaryStdChar,
				LastTimestamp = DateTime.Now
			};
		}
	}
}
