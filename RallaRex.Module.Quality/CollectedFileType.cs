/*
 * Row shape for the file types read from Quality.CollectedFileType.
 */
namespace RallaRex.Module.Quality
{
    public class CollectedFileType
    {
        public byte FileTypeId { get; set; }

        public string FileTypeName { get; set; }

        public string FileTypeExt { get; set; }
    }
}
