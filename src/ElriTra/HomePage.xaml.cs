/*
 * Home page that binds the view model passed to its constructor and asks it to refresh each time
 * the page appears.
 */
using ElriTra.Global.FlcsApiMobile;
using ElriTra.ViewModels;
using Microsoft.Maui.Controls;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace ElriTra
{
    public partial class HomePage : ContentPage
    {
        public HomePage(HomePageViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
        private void DataRefreshedHandler(object sender, System.EventArgs args)
        {
        }

        /// <summary>
        /// The cast relies on BindingContext still holding the HomePageViewModel set in the
        /// constructor.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            ((HomePageViewModel)BindingContext).OnRequestRefresh();
        }
    }
}
