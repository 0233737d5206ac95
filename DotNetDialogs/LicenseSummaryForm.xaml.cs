/*
 * Shows a modal WPF summary of a session's license and response settings and reports the user's
 * choice through rActionCode. The constructor applies colours, title and portal link from a
 * parameter array, optionally attaches the window to a native owner, loads embedded images and
 * looks up the default browser. The caller then fills the value labels with SetSessionData and
 * opens the window with ShowDlg, reading rActionCode once that call returns. Edit mode turns on
 * clickable edit icons whose Tag holds a URL that goToLink_Click opens in the browser. Errors
 * while filling data or showing the window are written to the Windows event log under names taken
 * from the title.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for LicenseSummaryForm.xaml
    /// </summary>
    public partial class LicenseSummaryForm : Window
    {        
        #region -> Member variables
        private Assembly _thisAssembly;
        private string m_runningDir;
        /// <summary>
        /// Shared converter that turns colour strings from the parameters and from commonHEX into
        /// brushes.
        /// </summary>
        private BrushConverter converter = new BrushConverter();
        /// <summary>
        /// Source of the colour strings for the Start button's normal, highlighted and disabled
        /// looks, all passed through converter.
        /// </summary>
        private CommonHex commonHEX = new CommonHex();
        /// <summary>
        /// Portal link from parameters[3]; edit mode derives each icon's target URL from it.
        /// </summary>
        private string m_Link;
        #endregion


        #region -> Properties
        /// <summary>
        /// Starts as Cancel, so a window closed without any button or link click reports Cancel to
        /// the caller.
        /// </summary>
        ActionDlg _rActionCode = ActionDlg.Cancel;
        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value; }
        }
        #endregion

        /// <summary>
        /// Filled once in the constructor and used as the executable for every link opened in
        /// goToLink_Click.
        /// </summary>
        string _defaultBrowserPath;

        /// <summary>
        /// parameters needs at least six entries, because index 5 is read; index 4 is never read. A
        /// zero PPHandle leaves the window without an owner.
        /// </summary>
        public LicenseSummaryForm(ref string[] parameters, System.IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != System.IntPtr.Zero)
            {
                // Makes the native window behind PPHandle the owner, so this dialog stays above
                // it.
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = PPHandle;
            }

            // Must be set before any LoadAssemblyImage call, which reads resources from this
            // assembly.
            _thisAssembly = this.GetType().Assembly;
            
            // [0] - running folder directory, [1] - title background, [2] - brand, [3] - link to portal, [5] - title foreground
            
            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);
            // The " - " in this title is what the logging code later splits on to get its source
            // and log names.
            this.Title = parameters[2] + " - License Summary";
            m_Link = parameters[3];
             
            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[5]);
            backBtn.Foreground = (Brush)converter.ConvertFromString(parameters[5]);
            

            m_runningDir = parameters[0];
            // Images load only when a running folder is given; otherwise these sources keep
            // whatever the XAML sets.
            if (m_runningDir != "")
            {

                this.LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                this.CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
                // The arrow image goes into the back button's Tag rather than a Source property.
                this.backBtn.Tag = LoadAssemblyImage("DotNetDialogs._res_dotnet.arrow-icon.png");
                this.backgroundImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.license_summary_bg.png");
                this.dottedLineImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.line-dotted.png");
            }

            _defaultBrowserPath = GetSystemDefaultBrowser();
        }

        /// <summary>
        /// Reads the default value of HKCR\HTTPS\shell\open\command, lowercases it and strips
        /// quotes. If the result doesn't end in "exe", everything after the last ".exe" is cut. For
        /// example, "c:\apps\browser.exe -url %1" becomes "c:\apps\browser.exe". A missing key
        /// leaves regKey null, so GetValue throws and the catch returns explorer.exe.
        /// </summary>
        internal string GetSystemDefaultBrowser()
        {
            string name = string.Empty;
            RegistryKey regKey = null;

            try
            {
                //set the registry key we want to open
                regKey = Registry.ClassesRoot.OpenSubKey("HTTPS\\shell\\open\\command", false);

                //get rid of the enclosing quotes
                name = regKey.GetValue(null).ToString().ToLower().Replace("\"", "");

                //check to see if the value ends with .exe (this way we can remove any command line arguments)
                if (!name.EndsWith("exe"))
                    //get rid of all command line arguments (anything after the .exe must go)
                    name = name.Substring(0, name.LastIndexOf(".exe") + 4);

            }
            catch (Exception)
            {
                // Without a readable registry entry the links go to explorer.exe, which opens them
                // in the default browser.
                name = "explorer.exe";
            }
            finally
            {
                //check and see if the key is still open, if so
                //then close it
                if (regKey != null)
                    regKey.Close();
            }
            //return the value
            return name;
        }

        /// <summary>
        /// Copies the named manifest resource into memory and decodes it into a frozen BitmapImage.
        /// If the name doesn't match a resource, GetManifestResourceStream returns null, and the
        /// exception that follows reaches the caller; the constructor doesn't catch it.
        /// </summary>
        BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            // CopyTo leaves the stream at its end, so it is rewound before the image decoder reads
            // it.
            ms.Position = 0;

            BitmapImage bmpImg = new BitmapImage();
            bmpImg.BeginInit();
            bmpImg.StreamSource = ms;
            bmpImg.CacheOption = BitmapCacheOption.Default;
            bmpImg.EndInit();
            // Freezing makes the bitmap read-only and usable from any thread.
            bmpImg.Freeze();

            return bmpImg;
        }      
        /// <summary>
        /// sessionData needs at least ten entries; index 5 is not read. Labels are filled in order,
        /// so if an entry fails to parse or is missing, the labels before it keep their new text,
        /// the rest keep their old text, and the exception is logged.
        /// </summary>
        public void SetSessionData(ref string[] sessionData)
        {
            #region 0:validDate | 1:audienceSize | 2:responseCode | 3:internet | 4:sms | 6:phoneNumber | 7:website | 8:anonymous | 9:filter
            try
            {
                validDateContent.Content = sessionData[0];
                audienceSizeContent.Content = sessionData[1];
                responseCodeContent.Content = sessionData[2];
                // Entries 3 and 4 are integer flags: both 1 gives "Internet & SMS", only [3] equal
                // to 1 gives "Internet", and every other case gives "SMS", including both 0. A
                // non-numeric flag throws and is logged by the catch below.
                voteMethodsContent.Content = Convert.ToInt32(sessionData[3]) == 1 && Convert.ToInt32(sessionData[4]) == 1 ? "Internet & SMS" : Convert.ToInt32(sessionData[3]) == 1 ? "Internet" : "SMS";
                responseCodeTelContent.Content = sessionData[6];
                responseWebsiteContent.Content = sessionData[7];
                anonymousMsgContent.Content = toYesNo(sessionData[8]);
                filterMsgContent.Content = toApprovalMode(sessionData[9]);
            }
            catch (Exception ex)
            {
                // With brand X the title is "X - License Summary", so the source is "X " and the
                // log " License Summary", spaces included. A brand containing '-' would split
                // earlier and shift both names.
                string[] sSourceAndLog = Title.Split('-');
                string sSource = sSourceAndLog[0];
                string sLog = sSourceAndLog[1];
                string sEvent = ex.ToString();
                try
                {
                    if (!EventLog.SourceExists(sSource))
                        EventLog.CreateEventSource(sSource, sLog);

                    // Every entry from this window uses event ID 234.
                    EventLog.WriteEntry(sSource, sEvent, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
            #endregion
        }

        /// <summary>
        /// 0 maps to "Manually" and any other integer to "Automatically". Text that isn't an
        /// integer throws, and the exception ends up in SetSessionData's catch.
        /// </summary>
        private string toApprovalMode(string i)
        {
            if (Int32.Parse(i) == 0)
                return "Manually";
            else
                return "Automatically";
        }

        /// <summary>
        /// 0 maps to "No" and any other integer, such as 2, to "Yes". A non-integer throws into the
        /// caller's catch.
        /// </summary>
        private string toYesNo(string i)
        {
            if (Int32.Parse(i) == 0)
                return "No";
            else
                return "Yes";
        }      
        /// <summary>
        /// Blocks until the window closes, after which the caller reads rActionCode. Exceptions
        /// from ShowDialog are logged in the same way as in SetSessionData.
        /// </summary>
        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception ex)
            {
                string[] sSourceAndLog = Title.Split('-');
                string sSource = sSourceAndLog[0];
                string sLog = sSourceAndLog[1];
                string sEvent = ex.ToString();
                try
                {
                    if (!EventLog.SourceExists(sSource))
                        EventLog.CreateEventSource(sSource, sLog);

                    EventLog.WriteEntry(sSource, sEvent, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }
        #region -> Event handlers
        /// <summary>
        /// Back and Close both report Cancel.
        /// </summary>
        private void backBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }
      
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.rActionCode = ActionDlg.Cancel;
            this.Close();
        }

        /// <summary>
        /// Lets the user drag the window by any area whose own controls don't handle the
        /// left-button press.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.OK;
            this.Close();
        }

        /// <summary>
        /// Enter acts as Start while Start is enabled, and Backspace as Back. Backspace closes the
        /// dialog with Cancel.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // While edit mode has Start disabled, Enter does nothing.
            if (e.Key == Key.Return && this.startBorder.IsEnabled)
            {
                this.startBtn_Click(sender, e);
            }

            // Backspace closes with Cancel, as the Back button does.
            if (e.Key == Key.Back)
            {
                this.backBtn_Click(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Moves each of the seven value labels 20 units left by lowering its left margin and
        /// raising its right margin by the same amount. Each call moves them again, so two calls
        /// would shift them by 40.
        /// </summary>
        private void MoveLabels()
        {
            var mResponseCode = this.responseCodeContent.Margin;
            mResponseCode.Left = mResponseCode.Left - 20;
            mResponseCode.Right = mResponseCode.Right + 20;
            this.responseCodeContent.Margin = mResponseCode;

            var mvoteMethods = this.voteMethodsContent.Margin;
            mvoteMethods.Left = mvoteMethods.Left - 20;
            mvoteMethods.Right = mvoteMethods.Right + 20;
            this.voteMethodsContent.Margin = mvoteMethods;

            var mresponseCodeTel = this.responseCodeTelContent.Margin;
            mresponseCodeTel.Left = mresponseCodeTel.Left - 20;
            mresponseCodeTel.Right = mresponseCodeTel.Right + 20;
            this.responseCodeTelContent.Margin = mresponseCodeTel;

            var mresponseWebsite = this.responseWebsiteContent.Margin;
            mresponseWebsite.Left = mresponseWebsite.Left - 20;
            mresponseWebsite.Right = mresponseWebsite.Right + 20;
            this.responseWebsiteContent.Margin = mresponseWebsite;

            var manonymousMsg = this.anonymousMsgContent.Margin;
            manonymousMsg.Left = manonymousMsg.Left - 20;
            manonymousMsg.Right = manonymousMsg.Right + 20;
            this.anonymousMsgContent.Margin = manonymousMsg;

            var mfilterMsg = this.filterMsgContent.Margin;
            mfilterMsg.Left = mfilterMsg.Left - 20;
            mfilterMsg.Right = mfilterMsg.Right + 20;
            this.filterMsgContent.Margin = mfilterMsg;

            var maudiencesize = this.audienceSizeContent.Margin;
            maudiencesize.Left = maudiencesize.Left - 20;
            maudiencesize.Right = maudiencesize.Right + 20;
            this.audienceSizeContent.Margin = maudiencesize;
        }

        private void editBtn_Click(object sender, RoutedEventArgs e)
        {            
            // Hiding the edit button keeps this handler from running a second time, which would
            // shift the labels again and attach each icon's MouseDown handler twice.
            this.editBtnBorder.Visibility = System.Windows.Visibility.Hidden;
            this.advancedBtnBorder.Visibility = System.Windows.Visibility.Hidden;

            // Disabled here so that neither the button nor Enter in OnKeyDown can start the
            // session during editing; the disabled colour replaces the hover colours.
            this.startBorder.IsEnabled = false;
            this.startBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnDisabled);
            this.startBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnDisabled);

            this.updateBtnBorder.Visibility = System.Windows.Visibility.Visible;

            MoveLabels();

            editImgvalidDateContent.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            // Each occurrence of "settings" in the portal link is replaced, so
            // ".../session/settings" becomes ".../session/licenseupgrade". The date and audience
            // icons share this target.
            editImgvalidDateContent.Tag = m_Link.Replace("settings", "licenseupgrade");
            editImgvalidDateContent.Cursor = Cursors.Hand;
            // goToLink_Click takes RoutedEventArgs, so it can serve as a MouseButtonEventHandler
            // and reads its URL from the sender's Tag.
            editImgvalidDateContent.MouseDown += new MouseButtonEventHandler(goToLink_Click);

            editImgaudienceSizeContent.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            editImgaudienceSizeContent.Tag = m_Link.Replace("settings", "licenseupgrade");
            editImgaudienceSizeContent.Cursor = Cursors.Hand;
            editImgaudienceSizeContent.MouseDown += new MouseButtonEventHandler(goToLink_Click);
            
            editImgresponseCode.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            // Response code, vote methods, phone and website icons all open the portal link
            // unchanged.
            editImgresponseCode.Tag = m_Link;
            editImgresponseCode.Cursor = Cursors.Hand;
            editImgresponseCode.MouseDown += new MouseButtonEventHandler(goToLink_Click);

            editImgvoteMethods.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            editImgvoteMethods.Tag = m_Link;
            editImgvoteMethods.Cursor = Cursors.Hand;
            editImgvoteMethods.MouseDown += new MouseButtonEventHandler(goToLink_Click);

            editImgTelContent.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            editImgTelContent.Tag = m_Link;
            editImgTelContent.Cursor = Cursors.Hand;
            editImgTelContent.MouseDown += new MouseButtonEventHandler(goToLink_Click);

            editImgresponseWebsite.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            editImgresponseWebsite.Tag = m_Link;
            editImgresponseWebsite.Cursor = Cursors.Hand;
            editImgresponseWebsite.MouseDown += new MouseButtonEventHandler(goToLink_Click);

            editImganonymousMsg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            editImganonymousMsg.Tag = m_Link.Replace("settings", "identification");
            editImganonymousMsg.Cursor = Cursors.Hand;
            editImganonymousMsg.MouseDown += new MouseButtonEventHandler(goToLink_Click);

            editImgfilterMsg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.btn-edit.png");
            editImgfilterMsg.Tag = m_Link.Replace("settings", "filter");
            editImgfilterMsg.Cursor = Cursors.Hand;
            editImgfilterMsg.MouseDown += new MouseButtonEventHandler(goToLink_Click);           
        }

        /// <summary>
        /// Returns a task that completes when the started process exits. EnableRaisingEvents is
        /// required for Exited to fire, and the process is disposed inside that handler.
        /// </summary>
        static Task RunProcessAsync(string fileName)
        {
            var tcs = new TaskCompletionSource<bool>();

            var process = new Process
            {
                StartInfo = { FileName = fileName },
                EnableRaisingEvents = true
            };

            process.Exited += (sender, args) =>
            {
                tcs.SetResult(true);
                process.Dispose();
            };

            process.Start();

            return tcs.Task;
        }


        /// <summary>
        /// Opens the clicked image's Tag URL by running the default browser path with the URL as
        /// its only argument. An empty Tag or a single space starts nothing.
        /// </summary>
        private void goToLink_Click(object sender, RoutedEventArgs e)
        {
            string l = string.Empty;
            try
            {
                l = ((Image)(sender)).Tag.ToString();

                if (l != "" && l != " ")
                {
                    var defaultBrowser = new ProcessStartInfo(_defaultBrowserPath, l);
                    var browserProcess = new Process();
                    browserProcess.StartInfo = defaultBrowser;
                    // Shell execute is turned off because standard error redirection requires it
                    // to be off.
                    browserProcess.StartInfo.UseShellExecute = false;
                    browserProcess.StartInfo.RedirectStandardError = true;
                    browserProcess.Start();
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // A failed start, such as a browser path that can't be found, is shown to the
                // user; all other exceptions are ignored.
                MessageBox.Show(ex.ToString());
            }
            catch (FileNotFoundException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether the launch worked or not, so a later close that doesn't go through
                // a button reports RefreshSessionDetails. Back, Close, Start and the other buttons
                // still overwrite it.
                _rActionCode = ActionDlg.RefreshSessionDetails;
            }
        }
        private void updateBtn_Click(object sender, RoutedEventArgs e)
        {
            // Update and Refresh both ask the caller to reload the session details.
            _rActionCode = ActionDlg.RefreshSessionDetails;
            this.Close();
        }
        private void advancedBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reports SplitSessionForm, which the caller handles after the window closes.
            _rActionCode = ActionDlg.SplitSessionForm;
            this.Close();
        }
        private void refreshBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.RefreshSessionDetails;
            this.Close();
        }

        #region -> User Interactions
        private void startBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Highlight colour while the pointer is over Start.
            this.startBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            this.startBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void startBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the normal colour, including when the pointer leaves while Start is
            // disabled in edit mode, which replaces the disabled colour.
            this.startBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            this.startBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        /// <summary>
        /// Chooses the help overlay from the sender's Name. A name not listed shows nothing, and a
        /// sender that isn't a Label throws into the empty catch.
        /// </summary>
        private void responseCodeLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                switch (((Label)(sender)).Name)
                {
                    case "responseCodeLabel":

                        this.overlayGridResponseCode.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "voteMethodsLabel":

                        this.overlayGridRespondVia.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "responseCodeTelLabel":

                        this.overlayGridPhoneNumber.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "responseWebsiteLabel":

                        this.overlayGridResponseWebsite.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "anonymousMsgLabel":

                        this.overlayGridAnonymous.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "filterMsgLabel":

                        this.overlayGridOnScreenMsgs.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
            catch (Exception)
            {
                
            }           
        }

        private void responseCodeLabel_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hides the same overlay that MouseEnter showed for this label name. This handler has
            // no try block.
            switch (((Label)(sender)).Name)
            {
                case "responseCodeLabel":

                    this.overlayGridResponseCode.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "voteMethodsLabel":

                    this.overlayGridRespondVia.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "responseCodeTelLabel":

                    this.overlayGridPhoneNumber.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "responseWebsiteLabel":

                    this.overlayGridResponseWebsite.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "anonymousMsgLabel":

                    this.overlayGridAnonymous.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "filterMsgLabel":

                    this.overlayGridOnScreenMsgs.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }
        }
        #endregion    
    }

}
