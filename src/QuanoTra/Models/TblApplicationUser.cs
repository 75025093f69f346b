namespace QuanoTra.Models
{
    /// <summary>
    /// The parent's account as the profile, edit and password requests send and return it.
    /// Message carries the server's verdict on the account.
    /// </summary>
    public class TblApplicationUser
    {
        public string Message { get; set; }
        public string UpdateAppStore { get; set; }
        public string UpdateAppGallery { get; set; }
        public string UpdateGooglePlay { get; set; }
        public string SignOut { get; set; }
        public string SettingScreen { get; set; }
        public string Active { get; set; }
        public string StudentCenter { get; set; }
        public string SettingActiveExamFree { get; set; }
        public string SettingActiveLectureFree { get; set; }
        public string SettingActiveBankQuestionFree { get; set; }
        public string SettingBankQuestion { get; set; }
        public string SettingNoteBook { get; set; }
        public string SettingNoteBookOpen { get; set; }
        public string FullName { get; set; }
        public string ImageUrl { get; set; }
        public string PhoneNumber { get; set; }
        public string FatherPhoneNumber { get; set; }
        public string Password { get; set; }
        public string NewPassword { get; set; }
    }
}
