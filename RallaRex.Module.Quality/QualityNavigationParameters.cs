/*
 * Key name under which an identifier is passed between navigated views.
 */
namespace RallaRex.Module.Quality
{
    public class QualityNavigationParameters
    {
        public const string Identifier = "Identifier";
    }
}
