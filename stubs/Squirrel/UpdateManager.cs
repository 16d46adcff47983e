// Stand-in for the Squirrel update framework (plain): reads the RELEASES list at the update location and
// reports the releases newer than the running program; downloading, applying and restarting change nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Squirrel
{
    public interface IUpdateManager : IDisposable
    {
        Task<UpdateInfo> CheckForUpdate();
        Task DownloadReleases(IEnumerable<ReleaseEntry> releasesToDownload);
        Task ApplyReleases(UpdateInfo updateInfo);
    }

    public class UpdateInfo
    {
        public List<ReleaseEntry> ReleasesToApply { get; } = new List<ReleaseEntry>();
    }

    /// <summary>
    /// One line of a RELEASES list: "&lt;sha1&gt; &lt;file name&gt; &lt;size&gt;", the version taken from the
    /// file name (e.g. "App-1.2.3-full.nupkg").
    /// </summary>
    public class ReleaseEntry
    {
        public ReleaseEntry(string filename)
        {
            var name = Path.GetFileNameWithoutExtension(filename);
            foreach (var suffix in new[] {"-full", "-delta"})
            {
                if (name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                }
            }

            Version.TryParse(name.Substring(name.LastIndexOf('-') + 1), out var version);
            Version = version;
        }

        public Version Version { get; }
    }

    public class UpdateManager : IUpdateManager
    {
        private static int _restartRequests;
        private readonly string _urlOrPath;

        public UpdateManager(string urlOrPath)
        {
            _urlOrPath = urlOrPath ?? throw new ArgumentNullException(nameof(urlOrPath));
        }

        /// <summary>
        /// How often a restart was asked for; nothing is applied, so no process is started or ended.
        /// </summary>
        public static int RestartRequests => _restartRequests;

        public static void RestartApp()
        {
            Interlocked.Increment(ref _restartRequests);
        }

        /// <summary>
        /// Reads "RELEASES" in the folder or under the http(s) URL; a missing list throws.
        /// </summary>
        public async Task<UpdateInfo> CheckForUpdate()
        {
            string list;
            if (Uri.TryCreate(_urlOrPath, UriKind.Absolute, out var uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                using (var client = new HttpClient())
                {
                    list = await client.GetStringAsync(_urlOrPath.TrimEnd('/') + "/RELEASES");
                }
            }
            else
            {
                list = File.ReadAllText(Path.Combine(_urlOrPath, "RELEASES"));
            }

            var current = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);
            var info = new UpdateInfo();
            foreach (var line in list.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 3 || !long.TryParse(fields[2], out _))
                {
                    throw new InvalidDataException("Invalid release entry: " + line);
                }

                var entry = new ReleaseEntry(fields[1]);
                if (entry.Version != null && entry.Version > current)
                {
                    info.ReleasesToApply.Add(entry);
                }
            }

            return info;
        }

        public Task DownloadReleases(IEnumerable<ReleaseEntry> releasesToDownload)
        {
            return Task.CompletedTask;
        }

        public Task ApplyReleases(UpdateInfo updateInfo)
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
