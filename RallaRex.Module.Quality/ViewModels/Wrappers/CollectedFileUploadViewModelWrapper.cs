/*
 * Represents one file chosen for upload and derives a serial number and an extension from its
 * name. The constructor exposes two checks as read-only properties. Supported compares the
 * extension with the latest value of a supplied extension stream. Found comes from a database
 * lookup of the serial number, which starts immediately. Save reads the whole file and passes it,
 * with the type name and extension, to a stored procedure.
 */
using ReactiveUI;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;

namespace RallaRex.Module.Quality.ViewModels.Wrappers
{
    public class CollectedFileUploadViewModelWrapper : ReactiveObject
    {
        private readonly IDbService _databaseService;
        /// <summary>
        /// These helpers are assigned through ToProperty in the constructor and back the Supported
        /// and Found getters.
        /// </summary>
        [Display(Name = "File Extension Supported")]
        private readonly ObservableAsPropertyHelper<bool> _supportedPropertyHelper;
        [Display(Name = "Serial Number Found")]
        private readonly ObservableAsPropertyHelper<bool> _foundPropertyHelper;

        public CollectedFileUploadViewModelWrapper(IDbService databaseService, IObservable<string> fileTypeExtensionObservable, string filePath)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }
            FilePath = filePath;
            var fileInfo = new FileInfo(filePath);
            // For ABC123.csv, SerialNumber becomes ABC123 and Extension becomes csv. Only the last
            // extension counts, so A.B.csv yields serial A.B.
            SerialNumber = Path.GetFileNameWithoutExtension(fileInfo.Name);
            Extension = Path.GetExtension(fileInfo.Name).Replace(".", string.Empty);
            // The comparison is exact and case-sensitive, so csv does not match CSV. Supported
            // stays false until the extension stream first emits.
            Observable.CombineLatest(Observable.Return(Extension), fileTypeExtensionObservable, (s1, s2) => s1 == s2).ToProperty(this, "Supported", out _supportedPropertyHelper);
            // The query starts during construction. Found reads false until the query completes,
            // and becomes true only when a SerialNumberId comes back.
            databaseService.SingleOrDefaultAsync<int?>("SELECT SerialNumberId FROM Core.SerialNumber WHERE SerialNumber = @SerialNumber", new { SerialNumber }).ToObservable().Select(x => x.HasValue).ToProperty(this, "Found", out _foundPropertyHelper);
        }

        [Display(Name = "File Path")]
        public string FilePath { get; }

        [Display(Name = "Serial Number")]
        public string SerialNumber { get; }

        [Display(Name = "File Extension")]
        public string Extension { get; }
        public bool Supported => _supportedPropertyHelper.Value;
        public bool Found => _foundPropertyHelper.Value;

        /// <summary>
        /// Writes the file and its metadata through a stored procedure. The type name must not be
        /// blank.
        /// </summary>
        public async Task Save(string fileTypeName, string fileTypeExt)
        {
            if (string.IsNullOrWhiteSpace(fileTypeName))
            {
                throw new ArgumentNullException(nameof(fileTypeName));
            }
            // The extension passed in must equal Extension exactly, which keeps the stored type
            // consistent with the file name.
            if (fileTypeExt != Extension)
            {
                throw new ArgumentOutOfRangeException(nameof(fileTypeExt));
            }
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("@SerialNumber", SerialNumber, DbType.AnsiString, ParameterDirection.Input, 255);
            dynamicParameters.Add("@FileTypeName", fileTypeName, DbType.AnsiString, ParameterDirection.Input, 255);
            dynamicParameters.Add("@FileTypeExt", fileTypeExt, DbType.AnsiString, ParameterDirection.Input, 255);
            // The whole file is loaded into memory before the procedure is called.
            dynamicParameters.Add("@FileBinary", GetFileBytes(FilePath), DbType.Binary, ParameterDirection.Input);
            await _databaseService.ExecuteAsync("Quality.InsertCollectedFileWrapper", dynamicParameters, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Opens the file read-only and returns its bytes in a buffer sized from the stream length.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        protected byte[] GetFileBytes(string filePath)
        {
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                return bytes;
            }
        }
    }
}
