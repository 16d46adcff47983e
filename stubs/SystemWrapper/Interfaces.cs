// Stand-in for SystemInterface (the interfaces of the SystemWrapper package): the System.IO calls the project makes.
namespace SystemInterface.IO
{
    public interface IDirectory
    {
        bool Exists(string path);

        void CreateDirectory(string path);

        string[] GetFiles(string path, string searchPattern);
    }

    public interface IFile
    {
        bool Exists(string path);

        string ReadAllText(string path);

        void WriteAllText(string path, string contents);

        void Delete(string path);
    }

    public interface IPath
    {
        string Combine(string path1, string path2);
    }
}
