/*
 * Shows a modal, draggable error window that asks the user to describe what they were doing and
 * can open the error log. The constructor takes colours, the log path and the product name from a
 * string array, then loads icons from embedded resources. ShowDlg blocks until the window closes,
 * then copies the text box into feedback[0]. The send and close buttons, and Escape, set
 * rActionCode to OK or Cancel for the caller to check. The text box shows a placeholder that is
 * cleared on focus and restored when the box is left empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Diagnostics;
using System.Reflection;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for ErrorUserFeedback.xaml
    /// </summary>
    public partial class ErrorUserFeedback : Window
    {
        private Assembly _thisAssembly;

        private string m_productName;
        private string m_runningDir;
        private string m_errorLogPath;
        private string m_TitleBorderColor;


        //contructor
        public ErrorUserFeedback(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();
            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }
            _thisAssembly = this.GetType().Assembly;
            // Kept so the error-report window opened later can use the same colour.
            m_TitleBorderColor = parameters[1];
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_TitleBorderColor);

            m_productName = parameters[3];
            m_errorLogPath = parameters[2];
            this.Title = m_productName + " - Something went wrong";

            m_runningDir = parameters[0];
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
            }
        }

        private BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;

            BitmapImage bImage = new BitmapImage();
            bImage.BeginInit();
            bImage.StreamSource = ms;
            bImage.CacheOption = BitmapCacheOption.Default;
            bImage.EndInit();
            bImage.Freeze();

            return bImage;
        }

        public void ShowDlg(ref string[] feedback)
        {
            try
            {
                ShowDialog();
                // Runs after either button, so the caller gets the text even after Cancel, and an
                // untouched box yields the placeholder text. If ShowDialog throws, feedback[0] is
                // left unchanged.
                feedback[0] = userFeedback.Text;
            }
            catch (Exception e)
            {
                // The title is "<product> - Something went wrong", so the source is the product
                // name followed by a trailing space.
                var fields = this.Title.Split('-');
                var sSource = fields[0];
                var sLog = fields[1];
                var sEvent = e.ToString();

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

        ////enable move for window
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        BrushConverter converter = new BrushConverter();

        CommonHex commonHEX = new CommonHex();

        /// <summary>
        /// Stays Cancel unless the send button is clicked, so closing by any other route reports
        /// Cancel.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;

        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value; }
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            Close();
        }

        private void sendFeedbackBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.OK;
            Close();
        }

        private void userFeedback_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears only the exact placeholder text, so text the user typed is kept when focus
            // returns.
            if (userFeedback.Text == "Describe your actions")
            {
                userFeedback.Text = "";
            }                
        }

        private void userFeedback_LostFocus(object sender, RoutedEventArgs e)
        {
            if (userFeedback.Text == "")
            {
                userFeedback.Text = "Describe your actions";
            }
                
        }

        private void errorLogBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opened with Show rather than ShowDialog, so the report window is modeless and this
            // dialog stays usable beside it.
            InnerDisplayErrorReport form = new InnerDisplayErrorReport(m_productName, m_errorLogPath, m_TitleBorderColor);
            form.Show();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.closeBtn_Click(sender, e);
            }
        }

        private void sendFeedbackBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            sendFeedbackBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            sendFeedbackBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void sendFeedbackBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            sendFeedbackBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            sendFeedbackBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
