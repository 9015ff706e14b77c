/*
 * Runs a sign-in window. The constructor stores the refresh, sign-in and help commands passed in,
 * converts the embedded warning bitmap once for display, and builds its own sign-in and close
 * commands. Window must be set before SignInCommand or CloseCommand runs, because both act on it.
 * Signing in passes the window to the supplied command, then asks the licensing service for the
 * current user name, and closes the window only if that call succeeds.
 */
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.FeatureLevelSelector.Properties;
using Bentley.Licensing.FeatureLevelSelector.Utils.Converters;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Bentley.Licensing.FeatureLevelSelector.ViewModels
{
  public class CONNECTSignInViewModel : ViewModelBase
  {
    private BitmapSource _bitmapSource;

    /// <summary>
    /// Gets or sets the RelayCommand that is used for refreshing view.
    /// </summary>
    private RelayCommand<object> RefreshCommand { get; set; }
    /// <summary>
    /// The supplied sign-in command, which the public SignInCommand wraps with a login check.
    /// </summary>
    private RelayCommand<object> CommandSignIn { get; set; }

    public CONNECTSignInViewModel(RelayCommand<object> refreshCommand, RelayCommand<object> signInCommand, RelayCommand<object> helpCommand)
    {
      this.RefreshCommand = refreshCommand;
      this.CommandSignIn = signInCommand;
      this.HelpCommand = helpCommand;

      var bitmap = Resources.warning_small;
      _bitmapSource = BitmapConversion.BitmapToBitmapSource(bitmap);

      this.SignInCommand = new RelayCommand<object>(this.OnSignInCommand);
      this.CloseCommand = new RelayCommand<object>(this.OnCloseCommand);
    }

    public RelayCommand<object> HelpCommand { get; private set; }

    public RelayCommand<object> SignInCommand { get; private set; }

    private void OnSignInCommand(object parameter)
    {
      CommandSignIn.Execute(Window);
      
      // If this check fails, the window stays open so the user can try again.
      bool isLoggedIn = CheckLoginState();
      if (isLoggedIn)
      {
        CloseCommand.Execute(null);
      }
    }
    public RelayCommand<object> CloseCommand { get; private set; }

    private void OnCloseCommand(object parameter)
    {
      Window.Close();
    }

    /// <summary>
    /// Recomputed on each read: true only while App.FilteredProducts holds at least one entry.
    /// </summary>
    public bool IsTopMost => App.FilteredProducts.Count > 0;

    public string Title => Resources.SignIn_Title;

    public Window Window { get; set; }

    public BitmapSource ImageSource => _bitmapSource;

    /// <summary>
    /// Any exception from GetCurrentUserName counts as not signed in, and the client is disposed on
    /// both paths.
    /// </summary>
    private bool CheckLoginState()
    {
      using (ServiceClientAPI client = new ServiceClientAPI())
      {
        try
        {
          client.GetCurrentUserName();
          return true;
        }
        catch
        {
          return false;
        }
      }
    }
  }
}
