/*
 * Shows a modal rating-and-comment window, optionally owned by a native window handle, and returns
 * the chosen star count and typed text through the caller's array. The constructor reads the title
 * colour, product name and directory from the parameters array. ShowDlg blocks until the window
 * closes, then copies _userRating and the text box into feedback. All rating buttons share
 * ClickEventHandler, which checks the first N sibling buttons. An exception while showing the
 * window is written to the Windows event log instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DotNetDialogs
{
    public partial class ExperienceUserFeedback : Window
    {
        /// <summary>
        /// Defaults to Cancel, so it reads OK only when the rate button closed the window.
        /// </summary>
        public ActionDlg rActionCode
        {
            set { _rActionCode = value; }
            get { return _rActionCode; }
        }
        Assembly _thisAssembly;
        private BrushConverter converter = new System.Windows.Media.BrushConverter();
        private CommonHex commonHEX = new CommonHex();
        
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        /// <summary>
        /// Starts at 1, so without a click the dialog reports a rating of 1, and the first clean-up
        /// loop in ClickEventHandler unchecks a single child.
        /// </summary>
        private int _userRating = 1;
        private string m_runningDir;

        public ExperienceUserFeedback(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();
            
            // A zero handle leaves the window unowned; otherwise the native window becomes its
            // owner, which keeps the dialog above it.
            if (PPHandle != IntPtr.Zero)
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = PPHandle;
            }
            _thisAssembly = this.GetType().Assembly;
            // parameters needs at least three entries: [0] a directory, [1] a brush string such as
            // "#FF336699" for the title bar, and [2] the product name.
            BorderTitle.Background =  (System.Windows.Media.Brush)converter.ConvertFromString(parameters[1]);
            this.Title = parameters[2] + " - What do you think";
            labelTitle.Text += parameters[2] + " to a friend?";
            // Get application directory
            m_runningDir = parameters[0];

            // The directory value is only tested for emptiness; an empty string skips loading both
            // embedded images.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
            }
        }

        private BitmapImage LoadAssemblyImage(string img)
        {
            // Copies the embedded resource into a MemoryStream and rewinds it to 0 so the
            // BitmapImage decodes from the start. An unknown resource name makes
            // GetManifestResourceStream return null, and CopyTo then throws. Freeze makes the
            // image read-only and usable from other threads.
            BitmapImage _imgSource;
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;
            _imgSource = new BitmapImage();
            _imgSource.BeginInit();
            _imgSource.StreamSource = ms;
            _imgSource.CacheOption = BitmapCacheOption.Default;
            _imgSource.EndInit();
            _imgSource.Freeze();
            return _imgSource;
        }

        public void ShowDlg(ref string[] feedback)
        {
            try
            {
                this.ShowDialog();

                // Runs only after ShowDialog returns, and feedback needs at least two slots. If
                // the box was left empty after losing focus, it holds the placeholder sentence,
                // and that sentence is returned as the feedback.
                feedback[0] = Convert.ToString(_userRating);
                feedback[1] = userFeedback.Text;
            }
            catch (Exception e)
            {
                // The title was built as "<product> - What do you think", so the text before the
                // first '-' becomes the event source and the next piece becomes the log name; a
                // '-' inside the product name shifts both.
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string sEvent = e.ToString();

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

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets a left press on any part of the window that no child handles move the window.
            this.DragMove();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;            
            this.Close();
        }

        private void rateBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.OK;
            this.Close();
        }

        private void userFeedback_GotFocus(object sender, RoutedEventArgs e)
        {
            // The prompt is cleared only while it is unchanged, so text the user typed survives
            // refocusing; LostFocus below restores the prompt when the box is empty.
            if (userFeedback.Text == "Any feedback? Please let us know")
                userFeedback.Text = "";
        }

        private void userFeedback_LostFocus(object sender, RoutedEventArgs e)
        {
            if (userFeedback.Text == "")
                userFeedback.Text = "Any feedback? Please let us know";
        }

        /// <summary>
        /// Each rating button's Tag holds its star count. Example: with rating 3, clicking the
        /// button tagged "2" unchecks children 0–2 of the sender's parent, sets _userRating to 2
        /// and checks children 0–1. This relies on the buttons being the parent's first children in
        /// tag order; children that are not ToggleButtons are skipped by the null checks. The last
        /// line keeps the clicked button checked whatever its position.
        /// </summary>
        private void ClickEventHandler(object sender, RoutedEventArgs args)
        {
            ToggleButton btn;

            // Clean-up previous
            for (int i = 0; i < _userRating; i++)
            {
                DependencyObject o = System.Windows.Media.VisualTreeHelper.GetChild((sender as ToggleButton).Parent, i);
                btn = o as ToggleButton;

                if (btn != null)
                    btn.IsChecked = false;
            }
            // Proceed with current selection
            int childIndex = Int32.Parse((sender as ToggleButton).Tag.ToString());
            // If the Tag above is not numeric, Int32.Parse throws after the old buttons were
            // unchecked, and _userRating keeps its previous value.
            _userRating = childIndex;

            for (int i = 0; i < _userRating; i++)
            {
                DependencyObject o = System.Windows.Media.VisualTreeHelper.GetChild((sender as ToggleButton).Parent, i);
                btn = o as ToggleButton;

                if (btn != null)
                    btn.IsChecked = true;
            }

            (sender as ToggleButton).IsChecked = true;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape takes the same path as the close button, so the result is Cancel.
            if (e.Key == Key.Escape)
            {
                closeBtn_Click(sender,e);
            }
        }

        private void rateBorder_MouseEnter(object sender, MouseEventArgs e)
        {
           // On hover, the rate button and its border switch to CommonBtnHLHex, and MouseLeave
           // restores CommonBtnHex; the colour strings are parsed again on every event.
           rateBorder.Background = (System.Windows.Media.Brush) converter.ConvertFromString(commonHEX.CommonBtnHLHex);
           rateBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void rateBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            rateBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            rateBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
