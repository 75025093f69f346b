/*
 * A page for one unit and lesson: the constructor keeps both IDs and binds a view model built from
 * them, each appearance has that view model reload with the same IDs, and two buttons push pages
 * that receive the IDs.
 */
using QuanoTra.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.QustionBank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TypQuestionBankPage : ContentPage
    {
        TypQuestionBankPageViewModel _viewModel;
        /// <summary>
        /// These are kept so that later appearances and the button handlers reuse the constructor's
        /// IDs.
        /// </summary>
        int GlobalUnitID , GlobalLessonID ;
        public TypQuestionBankPage(int UnitID, int LessonID)
        {
            InitializeComponent();
            this.GlobalUnitID = UnitID;
            this.GlobalLessonID = LessonID;
            this.BindingContext = _viewModel = new TypQuestionBankPageViewModel(UnitID, LessonID);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including on returning from either pushed page.
            _viewModel.OnAppearing(this.GlobalUnitID , this.GlobalLessonID);

        }
        private void Button_Clicked(object sender, EventArgs e)
        {

            Navigation.PushAsync(new NewQustionBankPage (GlobalUnitID , GlobalLessonID ));
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            Navigation.PushAsync(new QuanoTra.Views.FQuestionbank.AnswerQuestionBankPage (GlobalUnitID, GlobalLessonID));
        }
    }
}
