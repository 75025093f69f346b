/*
 * Loads the answer counts for one lesson and exposes them as four strings for the question bank
 * page. OnAppearing starts GetLoade, which asks ApiService for the counts of the unit and lesson.
 * GetLoade writes them into CountNew, CountRight, CountWrong and Countold. Each setter skips
 * SetProperty when the new text matches the old one by ordinal comparison, so unchanged counts
 * raise no change notification.
 */
using MonkeyCache.FileStore;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using Newtonsoft.Json;
using QuanoTra.Models;
using QuanoTra.Views.QustionBank;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class TypQuestionBankPageViewModel : BaseViewModel
    {
        private string _CountNew;

        public string CountNew
        {
            get => _CountNew;
            set
            {
                if (string.Equals(_CountNew, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _CountNew, value);
            }
        }
        private string _CountRight;

        public string CountRight
        {
            get => _CountRight;
            set
            {
                if (string.Equals(_CountRight, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _CountRight, value);
            }
        }
        private string _CountWrong;

        public string CountWrong
        {
            get => _CountWrong;
            set
            {
                if (string.Equals(_CountWrong, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _CountWrong, value);
            }
        }
        private string _Countold;

        public string Countold
        {
            get => _Countold;
            set
            {
                if (string.Equals(_Countold, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _Countold, value);
            }
        }

        internal void OnAppearing(int UnitID,int LessonID)
        {
            IsBusy = true;
            // The task is not awaited, so OnAppearing returns before the counts arrive; GetLoade
            // clears IsBusy when it ends.
            GetLoade(UnitID,LessonID);
        }

        public TypQuestionBankPageViewModel(int UnitID,int LessonID)
        {
           
        }

        private async Task GetLoade(int UnitID , int LessonID)
        {
            IsBusy = true;
            try
            {
             var items = await ApiService.GetQuestionCount(UnitID,LessonID);
                // Every returned row overwrites all four properties, so only the last row's counts
                // remain; an empty result leaves the previous values in place.
                foreach (var item in items)
                {
                    CountNew = item.CountNew.ToString();
                    // Countold is the number of answered questions: 3 right and 2 wrong give "5".
                    Countold = (item.CountRight + item.CountWrong).ToString();
                    CountRight = item.CountRight.ToString();
                    CountWrong = item.CountWrong.ToString();
                }

            }
            catch (Exception ex)
            {
                // A failed request is swallowed here, and the properties keep whatever they held;
                // finally clears IsBusy either way.
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
