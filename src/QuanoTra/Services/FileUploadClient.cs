/*
 * Sends files to the server through a Refit-generated IApi bound to one HttpClient, either in a
 * single multipart request or in chunks. The chunked path needs an order of calls: BeginFileUpload
 * returns a handle, UploadChunk sends pieces tagged with that handle and their byte offset, and
 * EndFileUpload closes the upload with the total size or a quit flag. UploadChunk lets exceptions
 * propagate, while EndFileUpload and UploadFile catch every exception and return false.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Refit;
using MyCoffeeApp.Services;

namespace QuanoTra.Services
{
    public class FileUploadClient
    {
        private readonly HttpClient _client;


        private readonly IApi _apiRestInstance;

        public FileUploadClient()
        {
         
            // The base address is built once, from the API root and the userId preference (empty
            // if unset), so for userId 42 it ends in /Student_Profile/PostImage/42; a later change
            // of user needs a new instance.
            _client = new HttpClient(new HttpClientHandler())
            {
                BaseAddress = new Uri(AppDetail.ApiUrl + "/Student_Profile/PostImage/" + Preferences.Get("userId", string.Empty)),
                Timeout = TimeSpan.FromSeconds(60)
            };

            _apiRestInstance = RestService.For<IApi>(_client);
        }

        /// <summary>
        /// Sends the initial notification that an upload is beginning. Returns a handle
        /// to the upcoming file upload
        /// </summary>
        public async Task<string> BeginFileUpload(string fileName)
        {
            var returndata = await _apiRestInstance.BeginFileUpload(fileName);
            if (string.IsNullOrEmpty(returndata))
            {
                return null;
            }
            // Removes every double-quote character, so a reply of h1 wrapped in quotes comes back
            // as the bare h1.
            returndata = returndata.Replace("\"", "");
            return returndata;
        }

        /// <summary>
        /// Uploads a chunk of the file.
        /// </summary>
        public async Task UploadChunk(string fileHandle, byte[] data, long startAt)
        {
            var chunk = new MediaChunk()
            {
                FileHandle = fileHandle,
                Data = Convert.ToBase64String(data),
                StartAt = startAt.ToString()
            };
            await _apiRestInstance.UploadChunk(chunk);
        }

        /// <summary>
        /// Marks the upload as finished.
        /// </summary>
        public async Task<bool> EndFileUpload(string fileHandle, long fileSize, bool quitUpload = false)
        {
            try
            {
                // The IApi call takes quitUpload before fileSize, which is a different order from
                // this method's own parameters.
                await _apiRestInstance.EndFileUpload(fileHandle, quitUpload, fileSize);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public async Task<bool> UploadFile(MultipartFormDataContent content)
        {
            try
            {
                await _apiRestInstance.UploadFile(content);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class MediaChunk
    {
        public string FileHandle { get; set; }
        public string Data { get; set; }
        public string StartAt { get; set; }
    }
}
