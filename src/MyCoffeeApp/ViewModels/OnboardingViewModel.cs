/*
 * Drives a three-page onboarding carousel: Items holds the pages, Position is the current index
 * and SkipButtonText is the label of the advance button. SkipCommand moves Position forward by one
 * until the last page, where it pushes LoginPage instead. Each change of Position recomputes the
 * button text, so it switches to the final label only on the last page.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MyCoffeeApp.Views.Login;
using QuanoTra.Models;
using Xamarin.Forms;

namespace MyCoffeeApp.ViewModels
{
    public class OnboardingViewModel : BaseViewModel
    {
        private ObservableCollection<OnboardingModel> items;
        private int position;
        private string skipButtonText;
        private ICommand skipCommand;
        public OnboardingViewModel()
        {

            // Position is still 0 here and its setter does not run at start, so this first label
            // stands until Position first changes.
            SetSkipButtonText("التالى");
            InitializeOnBoarding();
            InitializeSkipCommand();
        }
        private void SetSkipButtonText(string skipButtonText)
        {
            SkipButtonText = skipButtonText;
        }
        private void InitializeOnBoarding()
        {

                // Three pages, so the last index is 2.
                Items = new ObservableCollection<OnboardingModel>
                {
                    new OnboardingModel
                    {
                        Title = "متشلش هم الكيمياء مع أستاذ سامر",
                        Content = "مادة الكيمياء أصبحت اسهل مع أستاذ سامر و هيوفرلك كل اللي محتاجة علشان الدرجة النهائية",
                        ImageUrl = "On1.png"
                    },
                    new OnboardingModel
                    {
                        Title = "هتقفل درجة الكيمياء من البيت",
                        Content = "دلوقتي هتقدر تحضر وتذاكر الكيمياء وانت في البيت وهنوفرلك فيديوهات شرح و امتحانات وانت في بيتك",
                        ImageUrl = "On2.png"

                    },
                    new OnboardingModel
                    {
                        Title = "انسي تضيع الوقت",
                        Content = "علشان عارفين ان وقتك مهم ومحتاج كل دقيقة علشان تذاكر السير سامر بيوفرلك كل اللي هتحتاجه من البيت",
                        ImageUrl = "On3.png"
                    },
                };
        }
        private void InitializeSkipCommand()
        {
            SkipCommand = new Command(() =>
            {
                // Worked case: from Position 0, two taps move to 1 and then 2, and a third tap
                // exits.
                if (LastPositionReached())
                {
                    ExitOnBoarding();
                }
                else
                {
                    MoveToNextPosition();
                }
            });
        }

        private static void ExitOnBoarding()
        {
            // The push is not awaited, and the onboarding page stays on the stack beneath
            // LoginPage.
            Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
        }

        private void MoveToNextPosition()
        {
            ++Position;
        }

        private bool LastPositionReached()
        {
            // Needs Items to be set; with three pages this is true only at Position 2.
            return Position == Items.Count - 1;
        }
        public ObservableCollection<OnboardingModel> Items
        {
            get => items;
            set
            {
                if (Equals(Items, value))
                    return;
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        public string SkipButtonText
        {
            get => skipButtonText;
            set
            {
                if (string.Equals(skipButtonText, value, StringComparison.Ordinal))

                    return;
                SetProperty(ref skipButtonText, value);

            }
        }
        public int Position
        {
            get => position;
            set
            {
                if (position == value)
                    return;
                // SetProperty returns true here because equal values were rejected above, so the
                // label is always recomputed on a change.
                if (SetProperty(ref position, value))
                    UpdateSkipButtonText();
            }
        }
        private void UpdateSkipButtonText()
        {
            // Moving back from 2 to 1 restores the first label.
            if (LastPositionReached())
            {
                SetSkipButtonText("تصفح");
            }
            else
            {
                SetSkipButtonText("التالى");
            }
        }




        public ICommand SkipCommand
        {
            get => skipCommand;
            // Private setter: only InitializeSkipCommand assigns the command.
            private set
            {
                if (Equals(skipCommand, value))
                    return;
                skipCommand = value;
                OnPropertyChanged(nameof(SkipCommand));
            }
        }


    }
}
