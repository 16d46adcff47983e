// Stand-in for Telerik UI for WPF: the automation switch (stored, no effect).
namespace Telerik.Windows.Automation.Peers
{
    /// <summary>How the controls take part in UI automation.</summary>
    public enum AutomationMode
    {
        Disabled,
    }

    /// <summary>Holds the automation mode.</summary>
    public static partial class AutomationManager
    {
        public static AutomationMode AutomationMode { get; set; }
    }
}
