/*
 * A WPF dialog for editing message options, which are held in a string array indexed by
 * MessagesOptions. The constructor styles the window from the caller's parameters, loads embedded
 * images and lists the .mp3 files in the user data folder. A caller loads languages with
 * FeedLanguagesComboBox, fills the controls with SetOptions, blocks in ShowDlg, then reads
 * rActionCode and, after saving, GetOptions. The chosen layout lives in m_chosedLayoutId, which
 * the layout button handlers set. Errors are written to the Windows event log under a source name
 * taken from the window title.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Windows.Controls.Primitives;
using WMPLib;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for AddMessageOptionsForm.xaml
    /// </summary>
    public partial class AddMessageOptionsForm : Window
    {
        /// <summary>
        /// Set in the constructor and used by LoadAssemblyImage to read embedded resources.
        /// </summary>
        private Assembly _thisAssembly = null;

        /// <summary>
        /// One shared converter turns color strings such as "#0172AC" into brushes for every
        /// handler.
        /// </summary>
        private System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
        private CommonHex commonHEX = new CommonHex();
        /// <summary>
        /// Full paths from Directory.GetFiles; musicComboBox gets a display name for each, in the
        /// same order.
        /// </summary>
        private string[] musicFiles;
        private WindowsMediaPlayer musicPlayer;
        private string m_runningDir;
        /// <summary>
        /// 0 = own, 1 = post-it, 2 = branded, 3 = phones. Set only by the layout click handlers and
        /// read by GetOptions.
        /// </summary>
        private int m_chosedLayoutId = 0;
        /// <summary>
        /// Starts as Cancel, so closing the window any other way than through a button handler
        /// reports Cancel.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;

        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value; }
        }

        /// <summary>
        /// A nonzero PPHandle is set as the native owner window. parameters is read by
        /// ParamsAddEllezaForm index and never reassigned.
        /// </summary>
        public AddMessageOptionsForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                var helper = new System.Windows.Interop.WindowInteropHelper(this);
                helper.Owner = PPHandle;
            }

            _thisAssembly = this.GetType().Assembly;

            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[(int)ParamsAddEllezaForm.toolbarColor]);
            Title = parameters[(int)ParamsAddEllezaForm.toolbarText] + " - Add Message Settings";
            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[(int)ParamsAddEllezaForm.textColor]);
            backBtn.Foreground = (Brush)converter.ConvertFromString(parameters[(int)ParamsAddEllezaForm.textColor]);

            // When this folder is empty, no images or music are loaded and musicPlayer stays null,
            // which is why every stop() call checks for null first.
            m_runningDir = parameters[(int)ParamsAddEllezaForm.userdataDir];

            //non editable stuff
            if (m_runningDir != "")
            { 
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                backBtn.Tag = LoadAssemblyImage("DotNetDialogs._res_dotnet.arrow-icon.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
                // The close X stays hidden unless ShowDlg is called without the back button.
                CloseImgBtn.Visibility = Visibility.Hidden;

                brandedLayoutImg.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.branded-oped-ended-thumbnail.PNG");
                postitLayoutImg.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.post-it-open-ended-thumbnail.png");
                phonesLayoutImg.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.phones-open-ended-thumbnail.PNG");

                playMusicBtn.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.play-music.png");
                pauseMusicBtn.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.pause-music.png");

                //music
                musicFiles = Directory.GetFiles(m_runningDir, "*.mp3");
                foreach (string file in musicFiles)
                {
                    // Turns a path into a display name. For example, with m_runningDir "C:\data\",
                    // the file "C:\data\Happy_Tune.mp3" becomes "Happy Tune". playBtn_Click
                    // reverses this to rebuild the path.
                    string fileName = file.Replace(m_runningDir, "");
                    fileName = fileName.Replace("_", " ");
                    fileName = fileName.Replace(".mp3", "");
                    musicComboBox.Items.Add(fileName);
                }

                musicPlayer = new WindowsMediaPlayer();
            }
        }

        /// <summary>
        /// Copies the named manifest resource into memory and returns a frozen BitmapImage, so it
        /// can no longer change and can be shared. The name must match the embedded name exactly.
        /// For an unknown name, GetManifestResourceStream returns null and CopyTo throws.
        /// </summary>
        System.Windows.Media.Imaging.BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            // Rewinds to the start so the decoder reads the image from its first byte.
            ms.Position = 0;

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ms;
            image.CacheOption = BitmapCacheOption.Default;
            image.EndInit();
            image.Freeze();
            return image;
        }

        /// <summary>
        /// With false, the dialog works on its own: the close X, the apply-all checkbox and the
        /// correct-answers header are shown and the back button is removed. With true, back stays
        /// and those two are hidden. ShowDialog blocks until one of the button handlers calls
        /// Close.
        /// </summary>
        public void ShowDlg(bool showGobackBtn)
        {
            if (showGobackBtn == false)
            {
                backBtn.Visibility = Visibility.Collapsed;
                CloseImgBtn.Visibility = Visibility.Visible;
                ApplyAllCheckBox.Visibility = Visibility.Visible;
                correctHeader.Visibility = Visibility.Visible;
            }
            else
            {
                ApplyAllCheckBox.Visibility = Visibility.Hidden;
                correctHeader.Visibility = Visibility.Hidden;
            }

            try
            {
                ShowDialog();
            }
            catch (Exception e)
            {
                // The title is "<toolbarText> - Add Message Settings". The text before the first
                // hyphen becomes the event source and the next piece the log name. A hyphen inside
                // toolbarText shifts both.
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string msg = e.ToString();

                try
                {
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }
                    // Always logged with event id 234 as an error.
                    EventLog.WriteEntry(sSource, msg, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        /// <summary>
        /// Splits only on "\r". For example, "English\rGerman\r" gives "English", "German" and "",
        /// and the empty piece is skipped. With "\r\n" endings, the later items keep a leading
        /// "\n".
        /// </summary>
        public void FeedLanguagesComboBox(string supportedLanguages)
        {
            //feed combobox
            string[] separatedLanguages = Regex.Split(supportedLanguages, "\r");
            foreach (string language in separatedLanguages)
            {
                if (language != "")
                {
                    languageComboBox.Items.Add(language);
                }
            }
        }

        /// <summary>
        /// Call after FeedLanguagesComboBox so the stored language index points at a loaded item.
        /// Any bad value, such as a non-numeric index, throws and skips the remaining steps. The
        /// controls already set keep their new values and the error is logged.
        /// </summary>
        public void SetOptions(ref string[] options)
        {
            try
            {
                //options[(int)MessagesOptions.messagelanguage]
                languageComboBox.SelectedIndex = Convert.ToInt32(options[(int)MessagesOptions.messagelanguage]);

                //options[(int)MessagesOptions.respondingCounts]
                radioButtonOnlySlideShown.IsChecked = true;

                // Only the exact string "false" picks the first-slide option. Any other value
                // keeps "only slide shown".
                if (options[(int)MessagesOptions.respondingCounts] == "false")
                {
                    radioButtonFirstSlideRespond.IsChecked = true;
                }

                //options[(int)MessagesOptions.counterOnMessageSlide]
                counterOnMessageSlideBox.IsChecked = false;

                if (options[(int)MessagesOptions.counterOnMessageSlide] == "true")
                {
                    counterOnMessageSlideBox.IsChecked = true;
                }

                // The default is unlimited with "1" in the box. Either the flag "true" or a
                // nonzero amount switches to a specific number. For example, amount "5" checks the
                // radio button and shows "5", while amount "0" with flag "false" stays unlimited.
                radioButtonUnlimitedMessages.IsChecked = true;
                nrOfMessages.Text = "1";
                if (options[(int)MessagesOptions.specificAmountOfMessages] == "true")
                {
                    radioButtonSpecificNumberOfMessages.IsChecked = true;
                }

                //options[(int)MessagesOptions.messagesAmount] 
                //if 0 -> unlimited
                if (Convert.ToInt32(options[(int)MessagesOptions.messagesAmount]) != 0)
                {
                    radioButtonSpecificNumberOfMessages.IsChecked = true;
                    nrOfMessages.Text = options[(int)MessagesOptions.messagesAmount];
                }

                //options[(int)MessagesOptions.messagesLayoutId] 
                int layoutId = Int32.Parse(options[(int)MessagesOptions.messagesLayoutId]);
                PreSelectLayout(layoutId);

                //options[(int)MessagesOptions.musicId] 
                int musicSelectedIndex = Convert.ToInt32(options[(int)MessagesOptions.musicId]);
                if (musicSelectedIndex != -1)
                {
                    EnableMusicControls(true);
                    musicComboBox.SelectedIndex = musicSelectedIndex;
                    playMusicBox.IsChecked = true;
                }

                //options[(int)MessagesOptions.closingSlideCorrectAnswers] 
                if (options[(int)MessagesOptions.closingSlideCorrectAnswers] != "" && options[(int)MessagesOptions.closingSlideCorrectAnswers] != " ")
                {
                    CorrectAnswersOnResultSlide.IsChecked = true;
                    string[] correctAnswerList = options[(int)MessagesOptions.closingSlideCorrectAnswers].Split(';');

                    foreach (var answer in correctAnswerList)
                    {
                        correctLabel.Content += " " + answer;
                    }
                }
            }
            catch (Exception e)
            {
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string msg = e.ToString();

                try
                {
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }
                    EventLog.WriteEntry(sSource, msg, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        /// <summary>
        /// Writes every field in the same text encoding SetOptions reads, so saved options load
        /// back into the same controls. The language is -1 when nothing is selected.
        /// </summary>
        public void GetOptions(ref string[] options)
        {
            //options[(int)MessagesOptions.messagelanguage] 
            options[(int)MessagesOptions.messagelanguage] = Convert.ToString(languageComboBox.SelectedIndex);

            //options[(int)MessagesOptions.respondingCounts] 
            options[(int)MessagesOptions.respondingCounts] = "true";
            // "false" marks the first-slide option, the same value SetOptions checks for.
            if (radioButtonFirstSlideRespond.IsChecked == true)
            {
                options[(int)MessagesOptions.respondingCounts] = "false";
            }

            //options[(int)MessagesOptions.counterOnMessageSlide] 
            options[(int)MessagesOptions.counterOnMessageSlide] = "true";
            if (counterOnMessageSlideBox.IsChecked == false)
            {
                options[(int)MessagesOptions.counterOnMessageSlide] = "false";
            }

            //options[(int)MessagesOptions.messagesAmount] 
            //if 0 -> unlimited 
            if (radioButtonSpecificNumberOfMessages.IsChecked == true)
            {
                // A whole number is passed on as typed, and anything else as the box's default
                // "1", so SetOptions can read it back. "0" stands for unlimited.
                int amount;
                options[(int)MessagesOptions.messagesAmount] = Int32.TryParse(nrOfMessages.Text, out amount) ? nrOfMessages.Text : "1";
            }
            else
            {
                options[(int)MessagesOptions.messagesAmount] = "0";
            }

            //(int)MessagesOptions.messagesLayoutId 
            options[(int)MessagesOptions.messagesLayoutId] = m_chosedLayoutId.ToString();

            //options[(int)MessagesOptions.musicId] 
            options[(int)MessagesOptions.musicId] = "-1";
            if (playMusicBox.IsChecked == true)
            {
                options[(int)MessagesOptions.musicId] = Convert.ToString(musicComboBox.SelectedIndex);
            }

            //ApplyAllCheckBox
            options[(int)MessagesOptions.ApplyAll] = (ApplyAllCheckBox.IsChecked == true) ? "true" : "false";
        }

        /// <summary>
        /// Tells the caller to return to the add-message form. Stopping playback first keeps music
        /// from playing after the dialog closes, and Close makes ShowDialog in ShowDlg return.
        /// </summary>
        private void backBtn_Click(object sender, RoutedEventArgs e)
        {
            rActionCode = ActionDlg.AddMessageForm;
            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // A left press anywhere on the window that reaches this override drags the window.
            this.DragMove();
        }

        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            // The caller should read GetOptions only after this result.
            rActionCode = ActionDlg.SaveSettings;
            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Same result as closing the window by other means, since Cancel is the default.
            rActionCode = ActionDlg.Cancel;
            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        /// <summary>
        /// Hidden keeps the controls' layout space, so the dialog does not shift when music is
        /// switched on or off.
        /// </summary>
        private void EnableMusicControls(bool visible)
        {
            if (visible == true)
            {
                //In case only the checkbox was checked, preselect the first item
                if (musicComboBox.SelectedIndex == -1)
                    musicComboBox.SelectedIndex = 0;
                musicComboBox.Visibility = Visibility.Visible;
                playMusicBorder.Visibility = Visibility.Visible;
            }
            else
            {
                musicComboBox.Visibility = Visibility.Hidden;
                playMusicBorder.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Raising ClickEvent runs the layout button's Click handler just as a user click would.
        /// Ids outside 0 to 3 do nothing, leaving the current id and borders.
        /// </summary>
        private void PreSelectLayout(int id)
        {
            switch (id)
            {
                case 0:
                    ownBtn.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case 1:
                    postitBtn.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case 2:
                    brandedBtn.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case 3:
                    phonesBtn.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
            }
        }

        /// <summary>
        /// Each layout handler stores its id and draws the chosen border in #0172AC and the other
        /// three in white. A new layout needs its own case in PreSelectLayout and a handler like
        /// these.
        /// </summary>
        private void ownBtn_Click(object sender, RoutedEventArgs e) 
        {
            m_chosedLayoutId = 0;

            ownLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#0172AC");
            postitLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            brandedLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            phonesLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
        }

        private void postitBtn_Click(object sender, RoutedEventArgs e)
        {
            m_chosedLayoutId = 1;

            ownLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            postitLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#0172AC");
            brandedLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            phonesLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
        }

        private void brandedBtn_Click(object sender, RoutedEventArgs e)
        {
            m_chosedLayoutId = 2;

            ownLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            postitLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            brandedLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#0172AC");
            phonesLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
        }

        private void phonesBtn_Click(object sender, RoutedEventArgs e)
        {
            m_chosedLayoutId = 3;

            ownLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            postitLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            brandedLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#FFFFFF");
            phonesLayoutBorder.BorderBrush = (Brush)converter.ConvertFromString("#0172AC");
        }

        /// <summary>
        /// Enter always saves. Escape cancels only in standalone mode, where the close X is
        /// visible. Backspace goes back only when the back button is shown, so each key matches a
        /// button the user can see.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                //just call default save button method 
                saveBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape)
            {
                if (CloseImgBtn.Visibility == Visibility.Visible)
                {
                    //just call default cancel button method: close x
                    closeBtn_Click(sender, e);
                }
            }
            if (e.Key == Key.Back)
            {
                if (backBtn.Visibility == Visibility.Visible)
                {
                    //just call default go back button method
                    backBtn_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Handles both checking and unchecking by reading the new state.
        /// </summary>
        private void playMusicBox_Clicked(object sender, RoutedEventArgs e)
        {
            if (playMusicBox.IsChecked == true)
            {
                EnableMusicControls(true);
            }
            else
            {
                EnableMusicControls(false);
            }
        }

        /// <summary>
        /// Rebuilds the path by reversing the display-name mapping. For example, "Happy Tune"
        /// becomes "Happy_Tune.mp3" and is prefixed with m_runningDir. No selected item or no
        /// player throws, and the error is only logged.
        /// </summary>
        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string musicFileName = (string)musicComboBox.SelectedItem;
                musicFileName = musicFileName.Replace(" ", "_");
                musicFileName += ".mp3";
                // Setting URL loads the file, and play() starts it.
                musicPlayer.URL = m_runningDir + musicFileName;
                musicPlayer.controls.play();
            }
            catch (Exception ex)
            {
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string msg = ex.ToString();

                try
                {
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }
                    EventLog.WriteEntry(sSource, msg, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        /// <summary>
        /// Uses stop rather than pause, so the next play starts from the beginning.
        /// </summary>
        private void pauseBtn_Click(object sender, RoutedEventArgs e)
        {
            if (musicPlayer != null)
                musicPlayer.controls.stop();
        }

        /// <summary>
        /// Stops the old track on a new selection so it doesn't keep playing after another is
        /// chosen.
        /// </summary>
        private void musicComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (musicPlayer != null)
                musicPlayer.controls.stop();
        }

        private void saveBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover colors come from CommonHex and are applied to both the border and the button
            // so they look like one control.
            saveBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            saveBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void saveBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            saveBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            saveBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        private void radioButtonSpecificNumberOfMessages_Checked(object sender, RoutedEventArgs e)
        {
            // The count box can be edited only when a specific number is chosen. GetOptions
            // ignores its text otherwise.
            nrOfMessagesBorder.IsEnabled = true;
        }

        private void radioButtonUnlimitedMessages_Checked(object sender, RoutedEventArgs e)
        {
            nrOfMessagesBorder.IsEnabled = false;
        }

        private void CorrectAnswersOnResultSlide_Checked(object sender, RoutedEventArgs e)
        {
            // Reads IsChecked instead of assuming it was checked, so the same handler serves both
            // checking and unchecking.
            if (CorrectAnswersOnResultSlide.IsChecked == true)
            {
                correctLabel.Visibility = Visibility.Visible;
                correctAnswersBorder.Visibility = Visibility.Visible;
            }
            else
            {
                correctLabel.Visibility = Visibility.Hidden;
                correctAnswersBorder.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Closes with the same result as the back button, which sends the user to the add-message
        /// form.
        /// </summary>
        private void correctAnswersBtn_Click(object sender, RoutedEventArgs e)
        {
            rActionCode = ActionDlg.AddMessageForm;
            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }
    }
}
