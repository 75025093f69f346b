using Xamarin.Essentials;

namespace MyCoffeeApp.Services
{
    /// <summary>
    /// Opens a link through the system launcher, as the notebook entries do.
    /// </summary>
    public class OpenUriService : IOpenUriService
    {
        public void Open(string url)
        {
            Launcher.TryOpenAsync(url);
        }
    }
}
