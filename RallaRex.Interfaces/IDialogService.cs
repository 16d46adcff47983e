/*
 * Dialog contract plus a settable View that itself implements the dialog operations.
 */
namespace RallaRex.Interfaces
{
	public interface IDialogService : IDialogAware
	{
		IDialogAware View { set; }
	}
}
