/*
 * Page whose XAML controls bind to the view model passed into its constructor.
 */
using ElriTra.ViewModels;

namespace ElriTra;

public partial class ForgotPasswordPage : ContentPage
{
	public ForgotPasswordPage(ForgotPasswordPageViewModel vm)
	{
		InitializeComponent();
        BindingContext = vm;
	}
}
