/*
 * Carries one instruction's text for an area, with its type and its place in the sequence; the
 * text starts empty rather than null.
 */
namespace RallaRex.Module.Teardown.ViewModels
{
	public class AreaInstruction
	{
		public int AreaId { get; set; }

		public byte InstructionTypeId { get; set; }

		public byte SeqOrder { get; set; }

		public string InstructionText { get; set; } = string.Empty;
	}
}
