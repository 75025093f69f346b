/*
 * Carries registration input: a phone number, a password and its confirmation (both tagged with
 * the password data type), plus app version and mobile type strings.
 */
using System.ComponentModel.DataAnnotations;

namespace QuanoTra.Models
{
    public class RegisterModel
    {
        public string PhoneNumber { get; set; }

        [DataType(DataType.Password)]
        public string Password { get; set; }

        [DataType(DataType.Password)]
        public string ConfirmPassword { get; set; }

        public string AppVersion { get; set; }
        public string MobileType { get; set; }
    }
}
