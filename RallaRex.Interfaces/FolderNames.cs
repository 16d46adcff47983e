/*
 * Builds fixed folder paths once when the type loads: the directory of the assembly holding this
 * code, and a RallaRex folder and its Shared subfolder under the machine-wide common application
 * data folder.
 */
using System;
using System.IO;
using System.Reflection;

namespace RallaRex.Interfaces
{
    public static class FolderNames
    {
        public static readonly string ApplicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static readonly string ApplicationDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RallaRex");

        public static readonly string SharedApplicationDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RallaRex", "Shared");
    }
}
