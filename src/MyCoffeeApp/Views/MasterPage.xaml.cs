using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MyCoffeeApp.Views;

namespace MyCoffeeApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        public ListView ListView => listView;

        public MasterPage()
        {
            // Must run first, because LblUserNam stays null until the XAML loads.
            InitializeComponent();
            // عرض اسم المستخدم
            LblUserNam.Text = Preferences.Get("userName", string.Empty);
        }

        /// <summary>
        /// Marking this obsolete silences warnings about the obsolete MasterDetailPage used inside.
        /// The cast throws unless the parent is a MasterDetailPage.
        /// </summary>
        [Obsolete]
        void OnCartImageTapped(object sender, EventArgs e)
        {
            // إرسال رسالة للانتقال إلى صفحة السلة
            MessagingCenter.Send<MasterPage>(this, "GoToCartDetailPage");

            // إغلاق الفلايوت بدون إعادة تعيين الصفحة
            ((MasterDetailPage)Parent).IsPresented = false;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // إرسال رسالة للانتقال إلى صفحة السلة
            MessagingCenter.Send<MasterPage>(this, "GoToCartDetailPage");

            // إغلاق الفلايوت بدون إعادة تعيين الصفحة
            ((MasterDetailPage)Parent).IsPresented = false;
        }
    }
}
