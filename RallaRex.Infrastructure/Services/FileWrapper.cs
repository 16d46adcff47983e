using SystemWrapper.IO;

namespace RallaRex.Infrastructure.Services
{
    // ReSharper disable once InconsistentNaming
    public class FileWrapper : FileWrap
    {
    }
}
