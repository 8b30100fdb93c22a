/*
 * Login form state. Login checks both fields, posts the credentials and stores the returned token
 * in the shared DcbAppContext so that later API calls carry it, then switches to the home route.
 * Failures become an Error message, except an unreachable cloud, which opens the error page.
 */
using ElriTra.Global;
using ElriTra.Global.FlcsApiMobile;

namespace ElriTra.ViewModels
{
    public class LoginPageViewModel : BindableObject
    {
        string username;
        string password;
        string error;
        bool busy;

        public string Username { get => username; set { username = value; OnPropertyChanged(); } }
        public string Password { get => password; set { password = value; OnPropertyChanged(); } }
        public string Error { get => error; set { error = value; OnPropertyChanged(); } }
        public bool Busy { get => busy; set { busy = value; OnPropertyChanged(); } }

        public Command LoginCommand { get; }
        public Command ForgotPasswordCommand { get; }

        public LoginPageViewModel()
        {
            LoginCommand = new Command(async () => await Login());
            ForgotPasswordCommand = new Command(async () => await Shell.Current.GoToAsync("//BrasaToForgotPassword"));
        }

        async Task Login()
        {
            // Checked before any request, so an empty field costs no network call and leaves Busy
            // untouched.
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                Error = "Please enter your username and password";
                return;
            }
            Error = null;
            Busy = true;
            try
            {
                var login = new LoginRequest { Username = Username, Password = Password };
                var response = await DcbAppContext.CurrentContext.ApiRequestAsync<LoginResponse>("/api/mobile/flcs/login", login);
                // Stored before navigating, so requests made from the home page carry it.
                DcbAppContext.CurrentContext.Token = response.Token;
                await Shell.Current.GoToAsync("//BrasaToHome");
            }
            catch (HttpRequestException e) when (e.StatusCode == null)
            {
                await Shell.Current.GoToAsync(nameof(ErrorPage));
            }
            catch (HttpRequestException)
            {
                // Any refused status ends here, not only wrong credentials, so every refusal shows
                // the same message.
                Error = "Login failed, please check your username and password";
            }
            catch (Exception e)
            {
                Error = $"Could not log in: {e.Message}";
            }
            Busy = false;
        }
    }
}
