namespace QuanoTra.Views.FMain {
  [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
  public partial class ReportPage : global::Xamarin.Forms.ContentPage {
  }
}
