/*
 * A FileSystemWatcherFactory subclass that adds no members of its own.
 */
using SystemWrapper.IO;

namespace RallaRex.Infrastructure.Services
{
    public class FileSystemWatcherFactoryService : FileSystemWatcherFactory
    {
    }
}
