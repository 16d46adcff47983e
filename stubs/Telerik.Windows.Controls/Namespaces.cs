// Stand-in for Telerik UI for WPF: namespaces the project imports without using a type from them.
namespace Telerik.Windows.Controls.Primitives
{
    /// <summary>Marks the namespace; nothing uses it.</summary>
    public static partial class PrimitivesNamespace
    {
    }
}

namespace Telerik.Windows.Controls.Chart
{
    /// <summary>Marks the namespace; nothing uses it.</summary>
    public static partial class ChartNamespace
    {
    }
}

namespace Telerik.Windows.Controls.Export
{
    /// <summary>Marks the namespace; nothing uses it.</summary>
    public static partial class ExportNamespace
    {
    }
}

namespace Telerik.Windows.Controls.Data.Export
{
    /// <summary>Marks the namespace; nothing uses it.</summary>
    public static partial class DataExportNamespace
    {
    }
}

namespace Telerik.Windows.Controls.Pivot
{
    /// <summary>Marks the namespace; nothing uses it.</summary>
    public static partial class PivotNamespace
    {
    }
}
