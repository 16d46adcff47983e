/*
 * Holds the docking group names as string constants, so callers share one spelling for each group.
 */
namespace RallaRex.View.Interfaces
{
    public class DockingGroupNames
    {
        public const string LeftGroup = "LeftGroup";
        public const string TopGroup = "TopGroup";
        public const string RightGroup = "RightGroup";
        public const string BottomGroup = "BottomGroup";
        public const string FloatingGroup = "FloatingGroup";
    }
}
