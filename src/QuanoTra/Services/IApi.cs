using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace QuanoTra.Services
{
    /// <summary>
    /// The upload calls of FileUploadClient; paths are relative to its base address.
    /// </summary>
    public interface IApi
    {
        [Post("/BeginFileUpload")]
        Task<string> BeginFileUpload(string fileName);

        [Post("/UploadChunk")]
        Task UploadChunk([Body] MediaChunk chunk);

        [Post("/EndFileUpload")]
        Task EndFileUpload(string fileHandle, bool quitUpload, long fileSize);

        [Post("")]
        Task UploadFile([Body] MultipartFormDataContent content);
    }
}
