// Stand-in for Telerik Reporting: report documents, report sources and user function attributes.
using System;

namespace Telerik.Reporting
{
    /// <summary>A report definition.</summary>
    public partial interface IReportDocument
    {
    }

    /// <summary>Where a report viewer gets its report from.</summary>
    public abstract partial class ReportSource
    {
    }

    /// <summary>A report given by the assembly-qualified name of its type.</summary>
    public partial class TypeReportSource : ReportSource
    {
        public string TypeName { get; set; }

        public override string ToString()
        {
            return this.TypeName ?? string.Empty;
        }
    }
}

namespace Telerik.Reporting.Expressions
{
    /// <summary>Marks a static method as a function that report expressions can call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public partial class FunctionAttribute : Attribute
    {
        public string Namespace { get; set; }

        public string Category { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
