namespace RallaRex.Database.Interfaces
{
    /// <summary>
    /// Reads and saves rows of one type.
    /// </summary>
    public interface ISimpleDataAccess<T> : ISimpleGetDataAccess<T>, ISimpleSaveDataAccess<T>
    {
    }
}
