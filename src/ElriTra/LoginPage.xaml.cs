/*
 * Login screen whose bindings read the view model that DI passes in.
 */
using ElriTra.ViewModels;

namespace ElriTra
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage(LoginPageViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
