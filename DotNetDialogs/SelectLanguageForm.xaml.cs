/*
 * Shows a modal WPF language picker and reports the chosen combo-box index through
 * SelectedLanguageIndex. The constructor reads a parameters array (running directory at [0],
 * header color at [1], title prefix at [2], preselected index at [5]) and an optional native owner
 * handle. FeedLanguagesComboBox adds the list entries and has to run before ShowDlg, because
 * ShowDialog blocks until the window closes. OK or Return stores the current selection, while
 * Cancel or Escape stores -1. An exception thrown by ShowDialog is caught and logged to the
 * Windows event log.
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
    public partial class SelectLanguageForm : Window
    {
        private Assembly _thisAssembly;
        private string m_runningDir;
        private BrushConverter converter = new System.Windows.Media.BrushConverter();

        private int _rSelectedLanguage;
        private CommonHex commonHEX = new CommonHex();

        /// <summary>
        /// Is 0 until a button sets it, so closing the window without OK or Cancel reports index 0.
        /// OK stores SelectedIndex, which is -1 when nothing is selected, and Cancel stores -1 as
        /// well.
        /// </summary>
        public int SelectedLanguageIndex
        {
            get => _rSelectedLanguage;
            set => _rSelectedLanguage = value;
        }
        
        public SelectLanguageForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }

            _thisAssembly = GetType().Assembly;

            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);
            Title = parameters[2] + " - Select your language";

            m_runningDir = parameters[0];

            // parameters[5] must be a base-10 integer string: a non-numeric value throws
            // FormatException, and null converts to 0.
            languageComboBox.SelectedIndex = Convert.ToInt32(parameters[5]);

            // Images are loaded only when parameters[0] is non-empty; otherwise the logo, flag and
            // close images are left unset here.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                flagsImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.flags-icon.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
            }
        }
        /// <summary>
        /// Copies the named embedded resource into memory, rewinds the stream to its start, decodes
        /// it and freezes it. An unknown name returns a null stream, and CopyTo then throws.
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
        /// Splits on carriage return alone and skips empty pieces, so 'en\rfr\r' adds 'en' and
        /// 'fr'. With '\r\n' separators the '\n' stays at the start of the next entry: 'en\r\nfr'
        /// adds 'en' and '\nfr'. Entries are appended, so a second call adds duplicates.
        /// </summary>
        public void FeedLanguagesComboBox(string supportedLanguages)
        {
            foreach (string sLang in System.Text.RegularExpressions.Regex.Split(supportedLanguages, @"\r"))
            {
                if (sLang != "")
                    languageComboBox.Items.Add(sLang);
            }
        }

        /// <summary>
        /// The event-log source and log name come from splitting Title on '-': a prefix 'App' gives
        /// 'App ' and ' Select your language'. Only SecurityException from the logging calls is
        /// absorbed.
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

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            _rSelectedLanguage = languageComboBox.SelectedIndex;
            Close();
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            _rSelectedLanguage = -1;
            Close();
        }

        /// <summary>
        /// DragMove lets the user move the window by pressing the left button on any area no child
        /// control handles.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }
        /// <summary>
        /// Return acts as OK and Escape acts as Cancel. KeyEventArgs derives from RoutedEventArgs,
        /// so it can be passed straight to the click handlers.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                okBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape)
            {
                cancelBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// Hover pair for the OK control: the highlight color on enter and the normal color on
        /// leave, each applied to both the border and the button.
        /// </summary>
        private void okBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            okBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            okBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void okBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            okBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            okBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
