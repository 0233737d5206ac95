/*
 * Shows a modal, draggable window for editing a presentation, with a language list and an own-text
 * check box. The constructor takes colours, the product name and a preselected language index from
 * a string array. FeedLanguagesComboBox fills the list and applies that index, so it must run
 * after construction and before ShowDlg, which blocks until the window closes. Save records
 * SaveSettings and the selected index, while the close button and Escape record Cancel and -1. The
 * caller then reads rActionCode, SelectedLanguageIndex and GetOptions.
 */
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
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
    /// Interaction logic for EditPresentationForm.xaml
    /// </summary>
    public partial class EditPresentationForm : Window
    {
        private Assembly _thisAssembly;

        private string m_runningDir;

        //languages
        int m_preSelectedLangIndex;

        /// <summary>
        /// Reads parameters[0] as the running directory, [1] the title bar colour, [2] the product
        /// name, [3] the preselected language index and [5] the title text colour.
        /// </summary>
        public EditPresentationForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }   

            _thisAssembly = this.GetType().Assembly;

            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);

            this.Title = parameters[2] + " - Edit presentation";

            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[5]);

            m_runningDir = parameters[0];

            // The logo and close icon load, and the close image button becomes visible, only when
            // the running directory is non-empty.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
                CloseImgBtn.Visibility = Visibility.Visible;
            }

            //languages - options
            m_preSelectedLangIndex = Convert.ToInt32(parameters[3]);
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

        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception e)
            {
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

        /// <summary>
        /// Reports the check box as the string "true" or "false" in options[0]. An indeterminate
        /// (null) state counts as false.
        /// </summary>
        public void GetOptions(ref string[] options)
        {
            options[0] = "false";
            //ownText
            if (ownTextCheckBox.IsChecked == true)
            {
                options[0] = "true";
            }
        }

        public void FeedLanguagesComboBox(string supportedLanguages)
        {
            // Items are separated by carriage returns and empty pieces are skipped, so
            // "English\rFrench\r" yields two items.
            string[] lines = Regex.Split(supportedLanguages, "\r");

            foreach (var line in lines)
            {
                if(line != "")
                languageComboBox.Items.Add(line);
            }

            // The index is applied only here, once the items exist.
            languageComboBox.SelectedIndex = m_preSelectedLangIndex;
        }

        ////enable move for window
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        BrushConverter converter = new BrushConverter();

        CommonHex commonHEX = new CommonHex();

        private ActionDlg _rActionCode = ActionDlg.Cancel;

        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value; }
        }

        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            this._rActionCode = ActionDlg.SaveSettings;
            // SelectedIndex is -1 when nothing is selected, which is the same value that
            // cancelling reports.
            _rSelectedLanguage = languageComboBox.SelectedIndex;

            Close();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this._rActionCode = ActionDlg.Cancel;
            _rSelectedLanguage = -1;

            Close();
        }

        // languages__section
        private int _rSelectedLanguage = 0;

        public int SelectedLanguageIndex
        {
            get { return _rSelectedLanguage; }
            set { _rSelectedLanguage = value; }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape takes the same path as the close button, reporting Cancel and -1.
                this.closeBtn_Click(sender, e);
            }
        }

        private void saveBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            saveBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            saveBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void saveBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            saveBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            saveBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
