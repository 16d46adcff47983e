namespace RallaRex.Module.Reporting
{
    /// <summary>
    /// Series type of the pivot chart; Line (0) is the default.
    /// </summary>
    public enum ChartTypeEnum
    {
        Line,
        Area,
        Bar
    }
}
