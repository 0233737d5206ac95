/*
 * Shows a modal WPF choice between splitting a session or not, and reports it through rActionCode.
 * The constructor reads a parameters array (running directory at [0], header color at [1], title
 * prefix at [2], preset at [5]) and checks one of the two radio buttons. continueBtn_Click turns
 * the checked radio button into Split or NoSplit and closes the window. Closing the window any
 * other way leaves the result at Cancel. An exception thrown by ShowDialog is caught and written
 * to the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;
using System.Windows.Interop;
namespace DotNetDialogs
{
    public partial class SplitSessionForm : Window
    {
        private Assembly _thisAssembly;
        private string m_runningDir;
        /// <summary>
        /// Stays Cancel until continueBtn_Click sets Split or NoSplit.
        /// </summary>
        public ActionDlg rActionCode
        {
            get => _rActionCode;
            set => _rActionCode = value;
        }
        private BrushConverter converter = new System.Windows.Media.BrushConverter();
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        private CommonHex commonHEX = new CommonHex();

        public SplitSessionForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }

            _thisAssembly = GetType().Assembly;

            // A color string in parameters[1] that BrushConverter cannot parse throws here, before
            // the title is set.
            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);

            Title = parameters[2] + " - Split Session";
            m_runningDir = parameters[0];           
            
            // The logo is loaded only when parameters[0] is non-empty.
            if(m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");

            }


            // Only the value 3 preselects the no-split option; any other number, including 0 from
            // a null string, preselects split. A non-numeric string throws FormatException.
            if (Convert.ToInt32(parameters[5]) == 3)
            {
                radioButtonNoSplit.IsChecked = true;
            }
            else { radioButtonSplit.IsChecked = true;  } 

        }

        /// <summary>
        /// Copies the named embedded resource into memory, rewinds it to its start, decodes it and
        /// freezes it. An unknown name yields a null stream, and CopyTo then throws.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage LoadAssemblyImage(string img)
        {
            var resourceStream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(resourceStream);
            resourceStream.Position = 0;

            System.Windows.Media.Imaging.BitmapImage BI = new System.Windows.Media.Imaging.BitmapImage();

            BI.BeginInit();
            BI.StreamSource = resourceStream;
            BI.CacheOption = BitmapCacheOption.Default;
            BI.EndInit();
            BI.Freeze();

            return BI;
        }
        /// <summary>
        /// A Title of 'App - Split Session' splits on '-' into source 'App ' and log ' Split
        /// Session'. Only SecurityException from the logging calls is absorbed.
        /// </summary>
        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception error)
            {
                string[] title = Title.Split('-');
                string sSource = title[0];
                string sLog = title[1];
                string sEvent = error.ToString();

                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(sSource))
                    {
                        System.Diagnostics.EventLog.CreateEventSource(sSource, sLog);
                    }
                    System.Diagnostics.EventLog.WriteEntry(sSource, sEvent,
                                  System.Diagnostics.EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        /// <summary>
        /// DragMove must run while the left button is down, which this handler guarantees; it lets
        /// the window be moved by any area not handled by a child.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }
        /// <summary>
        /// IsChecked is a nullable bool, so comparing it with true treats an unset (null) state as
        /// not checked, which falls through to Split.
        /// </summary>
        private void continueBtn_Click(object sender, RoutedEventArgs e)
        {
            if (radioButtonNoSplit.IsChecked == true) {
                _rActionCode = ActionDlg.NoSplit;
            }
            else { _rActionCode = ActionDlg.Split; }
            Close();
        }

        /// <summary>
        /// Hover pair for the continue control: the highlight color on enter and the normal color
        /// on leave, each applied to both the border and the button so they look like one control.
        /// </summary>
        private void continueBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            continueBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            continueBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void continueBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            continueBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            continueBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
