namespace MyCoffeeApp.Services
{
    /// <summary>
    /// Values the app shares between its pages, and the two server addresses that its requests
    /// and both chat hubs are built from.
    /// </summary>
    public static class AppDetail
    {
        public static string ApiUrl { get; set; } = "https://api.tutor-portal.example/api";

        public static string ChatHubUrl { get; set; } = "https://api.teacher-portal.example/ChatHub";

        public static int StageID { get; set; }

        public static int StudentCenter { get; set; }

        public static int ExamTime { get; set; }

        public static int ExamCount { get; set; }

        public static int ChatStageID { get; set; }

        public static string ChatUrl { get; set; }
    }
}
