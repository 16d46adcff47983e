/*
 * Workflow states; Unknown is 0, so it is the default value.
 */
namespace RallaRex.Interfaces.Enums
{
	public enum WorkflowStatusEnum
	{
		Unknown,
		Started,
		Stopped
	}
}
