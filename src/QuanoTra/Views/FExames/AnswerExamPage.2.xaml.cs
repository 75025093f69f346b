using QuanoTra.Shared.Models;
using QuanoTra.ViewModels.FExam;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnswerExamPage : ContentPage
    {
        public AnswerExamPage()
        {
            InitializeComponent();


            // Must follow InitializeComponent, which creates LoginButton from the XAML; earlier,
            // the handler subscription would hit null.
            SetActionsFunctions();

        }



        private void SetActionsFunctions()
        {
            LoginButton.Clicked += LoginButton_Clicked;
        }

        /// <summary>
        /// async void because Clicked handlers must return void.
        /// </summary>
        private async void LoginButton_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.Navigation.PopAsync();
        }
    }
}
