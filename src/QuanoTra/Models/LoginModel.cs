/*
 * Carries a phone number, a password tagged with the password data type, and a remember-me flag
 * for a login.
 */
using System.ComponentModel.DataAnnotations;

namespace QuanoTra.Models
{
    public class LoginModel
    {
        public string PhoneNumber { get; set; }

        [DataType(DataType.Password)]
        public string Password { get; set; }

        public bool RememberMe { get; set; }
    }
}
