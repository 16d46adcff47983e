// Stand-in for SystemWrapper's wrappers: each member forwards to System.IO.Directory, File and Path.
using System.IO;
using SystemInterface.IO;

namespace SystemWrapper.IO
{
    public class DirectoryWrap : IDirectory
    {
        public bool Exists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public string[] GetFiles(string path, string searchPattern) => Directory.GetFiles(path, searchPattern);
    }

    public class FileWrap : IFile
    {
        public bool Exists(string path) => File.Exists(path);

        public string ReadAllText(string path) => File.ReadAllText(path);

        public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);

        public void Delete(string path) => File.Delete(path);
    }

    public class PathWrap : IPath
    {
        public string Combine(string path1, string path2) => Path.Combine(path1, path2);
    }

    /// <summary>
    /// Base of the project's watcher factory; no member is called.
    /// </summary>
    public class FileSystemWatcherFactory
    {
    }
}

namespace SystemWrapper
{
    /// <summary>
    /// Base of the project's environment service; no member is called.
    /// </summary>
    public class EnvironmentWrap
    {
    }
}
