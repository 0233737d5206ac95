/*
 * A modal sign-up dialog that collects first name, last name, email and password, and reports the
 * outcome in rActionCode: Cancel by default, LoginForm for back, or TryRegister once the input
 * passes checks. The constructor brands the title bar and back button from the parameters array
 * and loads embedded images. Text boxes show grey placeholder text that is cleared on focus and
 * restored when left empty. Each password box swaps with a plain text box while it holds its
 * placeholder, so the hint is readable rather than masked. After the dialog closes, GetData copies
 * the fields into the caller's array and adds a letters-only code parsed from a web reply.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;
using System.Net;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for RegistrationForm.xaml
    /// </summary>
    public partial class RegistrationForm : Window
    {
        #region Private Members
        /// <summary>
        /// One converter turns every colour string in this class into a brush.
        /// </summary>
        private BrushConverter converter = new BrushConverter();
        CommonHex commonHEX = new CommonHex();
        
        Assembly _thisAssembly;
        /// <summary>
        /// Stays Cancel unless a handler sets it; the close button sets it explicitly.
        /// </summary>
        ActionDlg _rActionCode = ActionDlg.Cancel;
        string m_runningDir;

        /// <summary>
        /// Set by DomainMapper and read by IsValidEmail, because a Regex.Replace callback can only
        /// return the replacement string and has no way to report failure.
        /// </summary>
        bool invalid;
        #endregion


        #region public members
        public ActionDlg rActionCode
        {
            get
            {
                return _rActionCode;
            }
            set
            {
                _rActionCode = value;
            }
        }      
      
           
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationForm"/> class.
        /// string[] parameters - array of message box style & display parameters
        /// IntPtr PPHandle to set to current instance of owner window
        /// 
        /// </summary>
        public RegistrationForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();
            if (PPHandle != IntPtr.Zero)
                new WindowInteropHelper(this).Owner = PPHandle;

            _thisAssembly = this.GetType().Assembly;
                 
                           
         

            // parameters[1] colours the title bar, parameters[2] names the window, and
            // parameters[4] colours the back button's text.
            BorderTitle.Background = (System.Windows.Media.Brush)converter.ConvertFromString(parameters[1]);
            this.Title = parameters[2] + " - Sign Up";
            backBtn.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString(parameters[4]);
            
            /////get logo dir
            m_runningDir = parameters[0];
            // The arrow icon goes into backBtn.Tag rather than a Source; both images load only
            // when parameters[0] is non-empty.
            if (m_runningDir != "")
            {
                backBtn.Tag = LoadAssemblyImage("DotNetDialogs._res_dotnet.arrow-icon.png");
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            }

        }

        #endregion

        #region private function
        /////load embedded bitmap image
        private BitmapImage LoadAssemblyImage(string img)
        {
            // Same approach as in the question dialog: copy, rewind and decode, then freeze; a
            // resource name that is not embedded throws at the copy.
            MemoryStream stream = new MemoryStream();

            _thisAssembly.GetManifestResourceStream(img).CopyTo(stream);
            stream.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.Default;
            image.EndInit();
            image.Freeze();

            return image;
        }

        ////display registration dlg
        public void ShowDlg(ref string[] userData)
        {
           
            try
            {
                // userData[4] is shown in the warning label before any input, so the caller can
                // pass a message in with the data array.
                WarningLabel.Content = userData[4];
                this.ShowDialog();

            }
            catch (Exception e)
            {
                // A title of "App - Sign Up" gives source "App " and log name " Sign Up".
                string[] tempTitle = Title.Split('-');
                string source = tempTitle[0];
                string logName = tempTitle[1];
                string message = e.ToString();
                try
                {
                    if (!EventLog.SourceExists(source))
                        EventLog.CreateEventSource(source, logName);

                    EventLog.WriteEntry(source, message, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        ///return userdata parameters
        public void GetData(ref string[] userData)
        {
            // The four fields are copied before the web request, so they are filled even when the
            // lookup fails. Untouched fields still hold their placeholder text, because only
            // registerBtn_Click checks for it.
            userData[0] = firstName.Text;
            userData[1] = lastName.Text;
            userData[2] = email.Text;
            userData[3] = passwordBox.Password;

            try
            {
                using (WebClient client = new WebClient())
                {
                  // Blocking request; any network failure lands in the catch below.
                  string reply = client.DownloadString("http://freegeoip.net/json/");
                  // Takes the text between the first and second commas, then the part after its
                  // first colon. For example, {"a":"x","b":"US"} gives "b":"US"} and then "US"}.
                  string[] lastStringArray = reply.Split(',')[1].Split(':');
                    Regex regex = new Regex("[a-zA-Z]+");
                    // The first run of ASCII letters wins, so "US"} yields US; with no letters the
                    // placeholder "isocode" is stored.
                    Match lastMatch = regex.Match(lastStringArray[1]);
                    if (lastMatch.Success) { userData[4] = lastMatch.Value; }
                    else { userData[4] = "isocode"; }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a reply too short for the indexes above, only shows the
                // exception text, and userData[4] keeps whatever the caller put there.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion


        #region handlers
        private void backBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.LoginForm;
            this.Close();
        }

        private void registerBtn_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order and stop at the first failure, each showing its message in
            // the warning label. Text equal to a placeholder counts as empty, so a name typed as
            // exactly "First Name" is rejected.
            if (firstName.Text == "First Name") { WarningLabel.Content = "Please fill your first name."; return; }
            if (lastName.Text == "Last Name") { WarningLabel.Content = "Please fill your last name."; return; }
            if (!IsValidEmail(email.Text)) { WarningLabel.Content = "Invalid email address syntax."; return; }
            // Equality is checked before the placeholder test. With both boxes untouched,
            // "Password" differs from "Confirm password", so the mismatch message appears first.
            if (passwordBox.Password != confirmPassword.Password) { WarningLabel.Content = "Please enter the same password."; return; }
            if (passwordBox.Password == "Password" || confirmPassword.Password == "Confirm password") { WarningLabel.Content = "Please type your password."; return; }
            
            // The caller is expected to call GetData after ShowDialog returns with this code.
            _rActionCode = ActionDlg.TryRegister;
            this.Close();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }
        
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }
        /// <summary>
        /// Each text box's focus handlers follow the same rule: entering clears exact placeholder
        /// text and darkens the foreground to #666666, and leaving an empty box restores the
        /// placeholder in the lighter #ADADAD.
        /// </summary>
        private void firstName_GotFocus(object sender, EventArgs e)
        {
            if (firstName.Text == "First Name")
            {
                firstName.Text = "";
                firstName.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#666666");
            }
        }

        private void firstName_LostFocus(object sender, EventArgs e)
        {
            if (firstName.Text == "")
            {
                firstName.Text = "First Name";
                firstName.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#ADADAD");
            }
        }

        private void lastName_GotFocus(object sender, EventArgs e)
        {
            if (lastName.Text == "Last Name")
            {
                lastName.Text = "";
                lastName.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#666666");
            }
        }

        private void lastName_LostFocus(object sender, EventArgs e)
        {
            if (lastName.Text == "")
            {
                lastName.Text = "Last Name";
                lastName.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#ADADAD");
            }
        }

        private void email_GotFocus(object sender, EventArgs e)
        {
            if (email.Text == "Email Address")
            {
                email.Text = "";
                email.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#666666");
            }
        }

        private void email_LostFocus(object sender, EventArgs e)
        {
            if (email.Text == "")
            {
                email.Text = "Email Address";
                email.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#ADADAD");
            }
        }

        /// <summary>
        /// HidePassword runs first, so the masked box is visible and focused before its placeholder
        /// is cleared.
        /// </summary>
        private void password_GotFocus(object sender, EventArgs e)
        {
            HidePassword();
            if (passwordBox.Password == "Password")
            {
                passwordBox.Password = "";
                passwordBox.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#666666");
            }
        }

        /// <summary>
        /// An empty box gets the "Password" placeholder back, and ShowPassword then shows the plain
        /// text box holding that word in readable form instead of dots.
        /// </summary>
        private void password_LostFocus(object sender, EventArgs e)
        {
            if (passwordBox.Password == "")
            {
                passwordBox.Password = "Password";
                passwordBox.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#ADADAD");
            }
            if (passwordBox.Password == "Password")
            {
                ShowPassword();
            }    
        }

        /// <summary>
        /// Mirrors the password handlers for the confirmation box and its "Confirm password"
        /// placeholder.
        /// </summary>
        private void confirmPassword_GotFocus(object sender, EventArgs e)
        {
            HidePasswordConfirm();
            if (confirmPassword.Password == "Confirm password")
            {
                confirmPassword.Password = "";
                confirmPassword.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#666666");
            }  
        }

        private void confirmPassword_LostFocus(object sender, EventArgs e)
        {
            if (confirmPassword.Password == "")
            {
                confirmPassword.Password = "Confirm password";
                confirmPassword.Foreground = (System.Windows.Media.Brush)converter.ConvertFromString("#ADADAD");
            }
            if (confirmPassword.Password == "Confirm password")
            {
                ShowPasswordConfirm();
            }    
        }

        /// <summary>
        /// Converts any Unicode domain to ASCII, then matches the whole address against a pattern.
        /// A null or empty string, a domain IdnMapping rejects, or a regex timeout makes it return
        /// false.
        /// </summary>
        public bool IsValidEmail(string strIn)
        {
            invalid = false;
            if (String.IsNullOrEmpty(strIn))
                return false;


            // Use IdnMapping class to convert Unicode domain names.
            try
            {
                // The pattern matches from the first '@' to the end; group 1 is the '@' and group
                // 2 the domain handed to DomainMapper. For example, a Unicode domain becomes its
                // ASCII (punycode) form.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }

            // Set inside DomainMapper during the Replace above, so it must be checked only after
            // Replace returns.
            if (invalid)
                return false;

            // Return true if strIn is in valid e-mail format.
            try
            {
                return Regex.IsMatch(strIn,
                      @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                      @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                      RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
        private string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            // Group 2 is everything after the '@'.
            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                // The address is still rebuilt from the unconverted domain; IsValidEmail rejects
                // it through the flag.
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }
        /// <summary>
        /// Enter attempts registration through the same checks as the button, and Backspace goes
        /// back to the login form.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                registerBtn_Click(sender, e);
            }
            if (e.Key == Key.Back)
            {
                backBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// Shows the readable text box in place of the masked one and copies the current password,
        /// normally the placeholder, into it.
        /// </summary>
        private void ShowPassword()
        {
            txtVisiblePasswordbox.Visibility = System.Windows.Visibility.Visible;
            passwordBox.Visibility = System.Windows.Visibility.Collapsed;
            txtVisiblePasswordbox.Text = passwordBox.Password;
        }

        /// <summary>
        /// Restores the masked box and moves focus to it, so typing goes into the PasswordBox and
        /// not into the plain text copy.
        /// </summary>
        private void HidePassword()
        {
            txtVisiblePasswordbox.Visibility = System.Windows.Visibility.Collapsed;
            passwordBox.Visibility = System.Windows.Visibility.Visible;
            passwordBox.Focus();
        }

        /// <summary>
        /// Same swap as ShowPassword, for the confirmation box.
        /// </summary>
        private void ShowPasswordConfirm()
        {
            txtVisiblePasswordConfirmbox.Visibility = System.Windows.Visibility.Visible;
            confirmPassword.Visibility = System.Windows.Visibility.Collapsed;
            txtVisiblePasswordConfirmbox.Text = confirmPassword.Password;
        }

        private void HidePasswordConfirm()
        {
            txtVisiblePasswordConfirmbox.Visibility = System.Windows.Visibility.Collapsed;
            confirmPassword.Visibility = System.Windows.Visibility.Visible;
            confirmPassword.Focus();
        }

        #endregion

        /// <summary>
        /// The register button highlights with the shared highlight colour, and MouseLeave restores
        /// the shared normal colour on both its border and the button.
        /// </summary>
        private void registerBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            registerBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            registerBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void registerBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            registerBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            registerBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);

        }

       
    }
}
