/*
 * Names the shell, documents, status bar and content dialog regions as shared string constants.
 */
namespace RallaRex.View.Interfaces
{
  public static class RegionNames
  {
    public const string ShellRegion = "ShellRegion";
    public const string DocumentsRegion = "DocumentsRegion";
    public const string StatusBarRegion = "StatusBarRegion";
    public const string ContentDialogRegion = "ContentDialogRegion";
  }
}
