/*
 * Holds the parent's sign-up request as plain strings, pairing the credentials with details of the
 * sending app.
 */
namespace MyCoffeeApp.Models
{
    /// <summary>
    /// The parent's registration request.
    /// </summary>
    public class RegisterFatherModel
    {
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string AppVersion { get; set; }
        public string MobileType { get; set; }
    }
}
