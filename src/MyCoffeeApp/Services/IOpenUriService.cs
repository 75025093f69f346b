namespace MyCoffeeApp.Services
{
    /// <summary>
    /// Opens a link outside the app.
    /// </summary>
    public interface IOpenUriService
    {
        void Open(string url);
    }
}
