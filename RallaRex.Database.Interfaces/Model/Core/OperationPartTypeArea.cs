#region


#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Core
{
    /// <summary>
    /// Holds only an operation id.
    /// </summary>
    public class OperationPartTypeArea
    {
        public short OperationId { get; set; }
    }
}
