/*
 * Shows an error page whose retry button pops back to the previous Shell page.
 */
using Microsoft.Maui.Controls;
using System;
using Microsoft.Maui.Controls.Xaml;



namespace ElriTra
{
    public partial class ErrorPage : ContentPage
    {
        public ErrorPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates TryAgainButton from the XAML.
            TryAgainButton.Clicked += TryAgainButton_Clicked;
        }

        private async void TryAgainButton_Clicked(object sender, EventArgs e)
        {
            // ".." is Shell's relative route for going back one page.
            await Shell.Current.GoToAsync("..");
        }
    }
}
