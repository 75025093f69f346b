// Stand-in for Xamarin.Essentials (device part): FilePicker. The device's user names the file
// to pick beforehand (NextFile); PickAsync returns it once, or null (cancelled) when none was
// named or it is not of the asked types.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FilePickerFileType
    {
        readonly string[] extensions;

        FilePickerFileType(params string[] extensions) => this.extensions = extensions;

        public static FilePickerFileType Images { get; } = new FilePickerFileType(".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp");

        public static FilePickerFileType Pdf { get; } = new FilePickerFileType(".pdf");

        internal bool Allows(string path) => extensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase);
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        public static string NextFile { get; set; }

        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = NextFile;
            NextFile = null;
            if (path == null || (options?.FileTypes != null && !options.FileTypes.Allows(path)))
                return Task.FromResult<FileResult>(null);
            return Task.FromResult(new FileResult(Path.GetFullPath(path)));
        }
    }
}
