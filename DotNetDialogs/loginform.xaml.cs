/*
 * Drives a WPF login dialog that collects an email address and password and reports what the user
 * chose through rActionCode. The constructor reads a parameter array for the running directory,
 * the title colour, the application name and a link, and may parent the window to a native handle.
 * The caller then runs ShowDlg, which blocks until the window closes. After that it reads
 * rActionCode and, for a login attempt, calls GetCredentials. Focus handlers keep grey placeholder
 * text in both boxes, IsValidEmail gates the login button, and ShowDlg writes any exception to the
 * Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;

using System.Windows.Resources;
using System.Windows.Interop;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for LoginForm.xaml
    /// </summary>
    public partial class LoginForm : Window
    {
        /// <summary>
        /// The working directory is captured once, when the form is created.
        /// </summary>
        private string AppPath = Directory.GetCurrentDirectory();
        System.Reflection.Assembly _thisAssembly;

        /// <summary>
        /// One converter is shared by every colour change in the form; ConvertHexToSWM wraps it.
        /// </summary>
        private BrushConverter converter = new BrushConverter();
        private CommonHex commonHEX = new CommonHex();

        private string m_runningDir;
        private string m_gotoLink;

        /// <summary>
        /// Cancel is the default, so a window closed by any path that does not set a code reports
        /// Cancel.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value;}
        }

        //------------------------------------------------------
        //
        //  Constructors
        //
        //------------------------------------------------------
        #region Constructors
        public LoginForm(ref string[] parameters, IntPtr PPHandle)
        {
            // Required to initialize variables
            InitializeComponent();

            // Set owner window
            if (PPHandle != IntPtr.Zero)
            {
                // Setting Owner to the native handle keeps this window above that owner and ties
                // it to the owner's lifetime, even when the owner is not a WPF window.
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
                windowInteropHelper.Owner = PPHandle;
            }

            // Initialize private variables
            _thisAssembly = this.GetType().Assembly;

            // The parameters array needs at least four entries: index 0 is the running directory,
            // 1 is a colour string for the title bar, 2 is the name used in the title, and 3 is
            // the link opened by the forgot-password button.
            BorderTitle.Background = ConvertHexToSWM(parameters[1]);
            // The " - Login" suffix matters: ShowDlg later splits the title on '-' to get the
            // event-log source and log names.
            this.Title = parameters[2] + " - Login";
            m_runningDir = parameters[0];
            m_gotoLink = parameters[3];

            // Load Images
            if (m_runningDir != "")
            {
                // Images are loaded only when a running directory was passed. With an empty string
                // the logo and close icon stay unset.
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
            }
        }
        #endregion

        /// <summary>
        /// Reads a PNG from the assembly's manifest resources by its full resource name. A name
        /// that does not exist gives a null stream, and the CopyTo call then throws.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream pngMemStream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(pngMemStream);
            // The copy leaves the stream at its end, so it is rewound before the bitmap decodes
            // it.
            pngMemStream.Position = 0;

            BitmapImage imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.StreamSource = pngMemStream;
            imageSource.CacheOption = BitmapCacheOption.Default;
            imageSource.EndInit();
            // Freezing makes the bitmap immutable, so it can be shared and read from other
            // threads.
            imageSource.Freeze();

            return imageSource;
        }

        /// <summary>
        /// The credentials array must hold at least three entries. Index 0 pre-fills the email, and
        /// index 2 is shown as the starting warning text.
        /// </summary>
        public void ShowDlg(ref string[] credentials)
        {
            try
            {
                if (credentials[0] != "")
                {
                    emailBox.Text = credentials[0];
                    // A pre-filled address uses the dark input colour rather than the grey
                    // placeholder colour.
                    emailBox.Foreground = ConvertHexToSWM("#666666");
                }

                WarningLabel.Content = credentials[2];

                this.ShowDialog();
            }
            catch (Exception ex)
            {
                // For a title such as "App - Login", the split gives the source "App " and the log
                // name " Login", with their spaces kept.
                string[] strAppSource = this.Title.Split('-');
                string sSource = strAppSource[0];
                string sLog = strAppSource[1];
                string sEvent = ex.ToString();

                try
                {
                    // Creating a new event source needs administrator rights. Only a
                    // SecurityException from these calls is caught here.
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }

                    EventLog.WriteEntry(sSource, sEvent, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }

        }

        /// <summary>
        /// Writes the typed email to index 0 and the password to index 1. The caller should read
        /// these only after ShowDlg returns with TryLogin.
        /// </summary>
        public void GetCredentials(ref string[] credentials)
        {
            credentials[0] = emailBox.Text;
            credentials[1] = passwordBox.Password;
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            // The email is cleared, so a later GetCredentials after a cancel returns an empty
            // address.
            emailBox.Text = "";
            this.Close();
        }

        private void loginBtn_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order. The email syntax is checked first; then a password equal to the
            // placeholder text "Password" counts as not typed. Only when both pass does the dialog
            // close with TryLogin.
            if (!IsValidEmail(emailBox.Text))
            {
                emailBox.Foreground = ConvertHexToSWM("#FA0000");
                WarningLabel.Content = "Invalid email address syntax.";
            }
            else if (passwordBox.Password == "Password")
            {
                WarningLabel.Content = "Please type your password.";
            }
            else
            {
                _rActionCode = ActionDlg.TryLogin;
                this.Close();
            }
        }

        private void forgotPasswordBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(m_gotoLink);
        }

        private void signUpBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.RegistrationForm;
            this.Close();
        }

        /// <summary>
        /// Clicks that no child control handles reach the window, and DragMove lets the user move
        /// the window by dragging there.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        private void emailBox_GotFocus(object sender, EventArgs e)
        {
            if (emailBox.Text == "Email address")
            {
                emailBox.Text = "";
                emailBox.Foreground = ConvertHexToSWM("#666666");
            }
        }

        /// <summary>
        /// An empty box gets the grey "Email address" placeholder back. emailBox_GotFocus removes
        /// it when the user returns.
        /// </summary>
        private void emailBox_LostFocus(object sender, EventArgs e)
        {
            if (emailBox.Text == "")
            {
                emailBox.Text = "Email address";
                emailBox.Foreground = ConvertHexToSWM("#ADADAD");
            }
        }

        private void passwordBox_GotFocus(object sender, EventArgs e)
        {
            // The masked box is shown again before the placeholder check, so typing always goes
            // into the PasswordBox.
            HidePassword();
            if (passwordBox.Password == "Password")
            {
                passwordBox.Password = "";
                passwordBox.Foreground = ConvertHexToSWM("#666666");
            }
        }

        private void passwordBox_LostFocus(object sender, EventArgs e)
        {
            if (passwordBox.Password == "")
            {
                passwordBox.Password = "Password";
                passwordBox.Foreground = ConvertHexToSWM("#ADADAD");
            }

            // While the placeholder is present, the plain TextBox is shown instead, so "Password"
            // is readable rather than masked.
            if (passwordBox.Password == "Password")
            {
                ShowPassword();
            }
        }

        /// <summary>
        /// Enter takes the same path as the login button, including its validation. Escape behaves
        /// like the close button.
        /// </summary>
        private void OnKeyEnterDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                loginBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape)
            {
                closeBtn_Click(sender, e);
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Shared between IsValidEmail and DomainMapper: DomainMapper sets it when a domain cannot
        /// be converted, and IsValidEmail resets it at the start of each call.
        /// </summary>
        bool invalid = false;

        public bool IsValidEmail(string strIn)
        {
            invalid = false;
            if (String.IsNullOrEmpty(strIn))
                return false;

            // Use IdnMapping class to convert Unicode domain names.
            try
            {
                // The pattern matches from the first '@' to the end of the input. DomainMapper
                // replaces the domain with its ASCII (IDN) form, so a Unicode domain can pass the
                // ASCII-only pattern below.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }

            if (invalid)
                return false;

            // Return true if strIn is in valid e-mail format.
            try
            {
                // Accepts a quoted or unquoted local part followed by either a bracketed IPv4
                // literal or a dotted domain name, ignoring case. Each regex has a time limit, and
                // a timeout is treated as invalid.
                return Regex.IsMatch(strIn,
                @"^(?(\x22)(\x22.+?(?<!\x5C)\x22@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Group 1 is the '@' and group 2 is the domain. On an ArgumentException the domain is
        /// returned unchanged and the shared flag makes IsValidEmail return false.
        /// </summary>
        private string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }

        /// <summary>
        /// Holding the mouse button down on the show/hide image shows the password. Releasing the
        /// button or leaving the image masks it again.
        /// </summary>
        private void ImgShowHide_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowPassword();
        }

        private void ImgShowHide_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            HidePassword();
        }

        private void ImgShowHide_MouseLeave(object sender, MouseEventArgs e)
        {
            HidePassword();
        }

        private void ShowPassword()
        {
            txtVisiblePasswordbox.Visibility = System.Windows.Visibility.Visible;
            passwordBox.Visibility = System.Windows.Visibility.Hidden;

            // The plain box receives a copy of the password each time it is shown, so it reflects
            // the current value.
            txtVisiblePasswordbox.Text = passwordBox.Password;
        }

        private void HidePassword()
        {
            txtVisiblePasswordbox.Visibility = System.Windows.Visibility.Hidden;
            passwordBox.Visibility = System.Windows.Visibility.Visible;

            // Focus goes back to the masked box so the user keeps typing into it.
            passwordBox.Focus();
        }

        private void txtPasswordbox_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        private void loginBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // The box border and the button share one highlight colour from CommonHex, so they
            // change together on hover.
            loginBorder.Background = ConvertHexToSWM(commonHEX.CommonBtnHLHex);
            loginBtn.Background = ConvertHexToSWM(commonHEX.CommonBtnHLHex);
        }

        private void loginBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            loginBorder.Background = ConvertHexToSWM(commonHEX.CommonBtnHex);
            loginBtn.Background = ConvertHexToSWM(commonHEX.CommonBtnHex);
        }

        private System.Windows.Media.Brush ConvertHexToSWM(string hex)
        {
            // Accepts any string BrushConverter understands, such as "#666666". An unparsable
            // string throws.
            return (System.Windows.Media.Brush)converter.ConvertFromString(hex);
        }
    }
}
