/*
 * A WPF dialog that edits the settings of a vote and reports back which button closed it. The
 * constructor reads colours, the title, a base folder and a link from a parameters array, loads
 * embedded images and lists the folder's mp3 files as tracks to preview. The caller is expected to
 * fill the languages and call SetOptions before ShowDlg, because ShowDlg blocks until the window
 * closes. Afterwards it reads rActionCode and, on save, calls GetOptions to collect the edited
 * values as strings in a fixed order of indexes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Collections.Generic;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for AddVoteOptionsForm.xaml
    /// </summary>
    public partial class AddVoteOptionsForm : Window
    {
        /// <summary>
        /// Set in the constructor before any LoadAssemblyImage call, since that method reads
        /// embedded resources from it.
        /// </summary>
        Assembly _thisAssembly;
        /// <summary>
        /// Shared converter that turns colour strings such as "#0172AC" into brushes.
        /// </summary>
        BrushConverter converter = new BrushConverter();
        /// <summary>
        /// Full paths of the mp3 files in m_runningDir; assigned only when that folder string is
        /// not empty.
        /// </summary>
        string[] musicFiles;
        /// <summary>
        /// Base folder from parameters[0]; playBtn_Click joins it to a track's display name to
        /// rebuild the file path.
        /// </summary>
        string m_runningDir;
        /// <summary>
        /// Created only when m_runningDir is not empty, so the close and stop handlers test it for
        /// null first.
        /// </summary>
        WMPLib.WindowsMediaPlayer musicPlayer;
        /// <summary>
        /// Layout chosen by the layout buttons, 0 to 3, and written to options[8]; it stays 0 if no
        /// button is ever clicked.
        /// </summary>
        private int m_chosedLayoutId;
        private CommonHex commonHEX = new CommonHex();
        /// <summary>
        /// Turns an answer index into a letter for correctLabel: index 0 gives A, index 2 gives C.
        /// </summary>
        private char[] m_alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        /// <summary>
        /// Starts as Cancel, so a window closed other than through the buttons reports Cancel.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        /// <summary>
        /// Read by the caller after ShowDlg to learn which button closed the dialog.
        /// </summary>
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

        /// <summary>
        /// Link from parameters[5], opened by EditAnswersBtn_Click.
        /// </summary>
        private string m_tabreactLink;
        private int _rSelectedLanguage;
        /// <summary>
        /// Updated only by saveBtn_Click; otherwise it keeps the value the caller set, or 0.
        /// </summary>
        public int SelectedLanguageIndex
        {
            get
            {
                return _rSelectedLanguage;
            }

            set
            {
                _rSelectedLanguage = value;
            }
        }




        /// <summary>
        /// Parameters used: [0] base folder, [1] title bar colour, [2] title prefix, [4] text
        /// colour of the title and back button, [5] link. A non-zero PPHandle becomes the native
        /// owner window.
        /// </summary>
        public AddVoteOptionsForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();
            // Making the given window the owner keeps this dialog tied to it; a zero handle leaves
            // the dialog without an owner.
            if (PPHandle != IntPtr.Zero)
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                wih.Owner = PPHandle;
            }

            _thisAssembly = this.GetType().Assembly;

            // Colour strings are parsed here, so a string the converter cannot read throws from
            // the constructor.
            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);
            // The logging code in ShowDlg, SetOptions and playBtn_Click splits Title on '-', so
            // this suffix supplies the second part: "App - Add Vote Settings" gives source "App "
            // and log " Add Vote Settings".
            Title = parameters[2] + " - Add Vote Settings";
            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[4]);
            backBtn.Foreground = (Brush)converter.ConvertFromString(parameters[4]);

            m_runningDir = parameters[0];
            m_tabreactLink = parameters[5];

            // With an empty folder no images, track list or player are set up, and musicPlayer
            // stays null.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
                // Hidden at first; ShowDlg shows it only when no back button is wanted.
                CloseImgBtn.Visibility = Visibility.Collapsed;
                // The arrow image is kept in the button's Tag.
                backBtn.Tag = LoadAssemblyImage("DotNetDialogs._res_dotnet.arrow-icon.png");
                brandedLayoutImg.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.branded-thumbnail.PNG");
                postitLayoutImg.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.post-it-thumbnail.png");
                phonesLayoutImg.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.phones-thumbnail.PNG");
                playMusicBtn.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.play-music.png");
                pauseMusicBtn.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.pause-music.png");

                //load music options
                musicFiles = Directory.GetFiles(m_runningDir, "*.mp3");
               
                // Each display name drops the folder, turns underscores into spaces and drops the
                // extension: "Happy_Day.mp3" in the folder is listed as "Happy Day".
                foreach (var file in musicFiles)
                {
                    string displayFilename = file.Replace(m_runningDir, "");
                    displayFilename = displayFilename.Replace("_", " ");
                    displayFilename = displayFilename.Replace(".mp3", "");

                    musicComboBox.Items.Add(displayFilename);
                }

                // The player is created through the WMPLib class, as AddMessageOptionsForm does.
                musicPlayer = new WMPLib.WindowsMediaPlayer();
            }
            
            // The time limit controls start disabled; SetOptions or checking showVotingIsClosedBox
            // enables them.
            timeLimitCheckBox.IsEnabled = false;
            timeLimitTextBox.IsEnabled = false;
        }

        /// <summary>
        /// Copies the named manifest resource into a memory stream and decodes it; an unknown name
        /// makes GetManifestResourceStream return null, so the CopyTo call throws.
        /// </summary>
        BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream stream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(stream);
            // Rewinds after the copy so the decoder reads from the first byte.
            stream.Position = 0;

            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.Default;
            image.EndInit();
            // A frozen image cannot change and can be shared across threads.
            image.Freeze();

            return image;
        }

        /// <summary>
        /// False means standalone use: the back button is hidden, while the close button, apply-all
        /// box, correct-answer controls and quiz header are shown. True leaves the back button as
        /// it is and collapses those extra controls.
        /// </summary>
        public void ShowDlg(bool showGobackBtn)
        {
            if (showGobackBtn == false)
            {
                backBtn.Visibility = Visibility.Hidden;
                CloseImgBtn.Visibility = Visibility.Visible;
                ApplyAllCheckBox.Visibility = Visibility.Visible;
                CorrectAnswersBorder.Visibility = Visibility.Visible;
                CorrectAnswersOnResultSlide.Visibility = Visibility.Visible;
                quizHeader.Visibility = Visibility.Visible;
            }
            else
            {
                ApplyAllCheckBox.Visibility = Visibility.Collapsed;
                CorrectAnswersBorder.Visibility = Visibility.Collapsed;
                CorrectAnswersOnResultSlide.Visibility = Visibility.Collapsed;
                quizHeader.Visibility = Visibility.Collapsed;
            }

            try
            {
                this.ShowDialog();
            }
            catch (Exception caughtException)
            {
                // The constructor's " - Add Vote Settings" suffix makes sure Title holds a '-', so
                // titleBits[1] exists; the first part is the event source and the second the log
                // name.
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string sEvent = caughtException.ToString();
                try
                {
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }
                    // Every error in this form is written with event id 234.
                    EventLog.WriteEntry(sSource, sEvent, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        public void FeedLanguagesComboBox(string supportedLanguages)
        {
            // Splits on carriage returns only; empty parts, such as the one after a trailing "\r",
            // are skipped, and item order sets the index stored in options[10].
            string[] langArray = System.Text.RegularExpressions.Regex.Split(supportedLanguages, "\r");
            foreach (var lang in langArray)
            {
                if(lang != "")
                    languageComboBox.Items.Add(lang);
            }
        }

        /// <summary>
        /// Reads options by index: 0 percentage display, 1 voting-closed notice, 2 counter on
        /// voting slide, 3 time limit on, 4 time limit text, 5 results mode, 6 votes allowed, 7
        /// count per answer, 8 layout, 9 track or -1, 10 language. A value Convert.ToBoolean or the
        /// int parsers reject throws, is logged, and leaves the later controls unset.
        /// </summary>
        public void SetOptions(ref string[] options, ref bool [] correctAnswers)
        {
            try
            {
                //checkDisplayType
                timeLimitCheckBox.IsChecked = false;
                if (Convert.ToBoolean(options[3]))
                    timeLimitCheckBox.IsChecked = true;

                timeLimitTextBox.Text = options[4];

                radioButtonPercentage.IsChecked = false;
                radioButtonNumber.IsChecked = true;
                if (Convert.ToBoolean(options[0]))
                {
                    radioButtonPercentage.IsChecked = true;
                    radioButtonNumber.IsChecked = false;
                }

                //checkVotingBox
                counterOnVotingSlideBox.IsChecked = false;
                if (Convert.ToBoolean(options[2]))
                    counterOnVotingSlideBox.IsChecked = true;

                //checkVotingIsClosedBox
                showVotingIsClosedBox.IsChecked = false;
                // Runs after options[3] was applied, so when options[1] is false the time limit
                // box is unchecked again and disabled whatever options[3] said.
                if (Convert.ToBoolean(options[1]))
                {
                    timeLimitCheckBox.IsEnabled = true;
                    timeLimitTextBox.IsEnabled = true;
                    showVotingIsClosedBox.IsChecked = true;
                }
                else
                {
                    timeLimitCheckBox.IsChecked = false;
                    timeLimitCheckBox.IsEnabled = false;
                    timeLimitTextBox.IsEnabled = false;
                }

                //checkVotingOptions
                radioButtonVotingPossible.IsChecked = true;
                radioButtonResultsPossible.IsChecked = false;
                if (Convert.ToBoolean(options[5]))
                {
                    radioButtonVotingPossible.IsChecked = false;
                    radioButtonResultsPossible.IsChecked = true;
                }

                //checkNrOfTimesVotingOption
                nrOfTimesVotingBox.Text = options[6];
                // The per-question radio button is the default; options[7] = "true" checks the
                // per-answer one instead.
                radioButtonNrPerQuetion.IsChecked = true;
                if (Convert.ToBoolean(options[7]))
                {
                    radioButtonNrPerAnswer.IsChecked = true;
                }

                //checkLayoutOption
                int layoutID = Int32.Parse(options[8]);
                // Raising Click reuses the layout handlers, which set m_chosedLayoutId and the
                // border colours; an id outside 0 to 3 changes nothing.
                PreSelectLayout(layoutID);

                //checkMusicOption
                int musicSelectedIndex = Convert.ToInt32(options[9]);
                // -1 means no music. EnableMusicControls picks index 0 when nothing is selected,
                // and the saved index then replaces it.
                if (musicSelectedIndex != -1)
                {
                    EnableMusicControls(true);
                    musicComboBox.SelectedIndex = musicSelectedIndex;
                    playMusicBox.IsChecked = true;
                }

                //checkLanguageOption
                languageComboBox.SelectedIndex = Convert.ToInt32(options[10]);

                //checkCorrectAnswers
                for (int i = 0; i < correctAnswers.Length; i++)
                {
                    if (correctAnswers[i] == true)
                    {
                        CorrectAnswersOnResultSlide.IsChecked = true;
                        // Any correct answer selects voting mode, overriding options[5].
                        radioButtonVotingPossible.IsChecked = true;
                        correctLabel.Content += " " + m_alphabet[i];
                    }
                }
            }
            catch (Exception caughtException)
            {
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string sEvent = caughtException.ToString();
                try
                {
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
        /// True shows the track list and play controls and makes sure a track is selected; false
        /// collapses them.
        /// </summary>
        private void EnableMusicControls(bool visible)
        {
            if (visible == true)
            {
                if (musicComboBox.SelectedIndex == -1) //if no index selected (none open (never opened a previous music plan))
                    musicComboBox.SelectedIndex = 0;

                musicComboBox.Visibility = Visibility.Visible;
                playMusicBorder.Visibility = Visibility.Visible;
            }
            else
            {
                musicComboBox.Visibility = Visibility.Collapsed;
                playMusicBorder.Visibility = Visibility.Collapsed;
            }
        }

        private void PreSelectLayout(int id)
        {
            switch(id)
            {
                case 0:
                    ownBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    break;
                case 1:
                    postitBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    break;
                case 2:
                    brandedBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    break;
                case 3:
                    phonesBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes indexes 0 to 12, so the array needs at least 13 entries. Flags are stored as
        /// "true" or "false", which SetOptions reads back with Convert.ToBoolean; 11 is
        /// apply-to-all and 12 correct answers on the result slide.
        /// </summary>
        public void GetOptions(ref string[] options)
        {
            options[0] = "false";
            if (radioButtonPercentage.IsChecked == true)
                options[0] = "true";

            options[1] = "false";
            if (showVotingIsClosedBox.IsChecked == true)
                options[1] = "true";

            options[2] = "false";
            if (counterOnVotingSlideBox.IsChecked == true)
                options[2] = "true";

            options[3] = "false";
            if (timeLimitCheckBox.IsChecked == true)
                options[3] = "true";

            options[4] = timeLimitTextBox.Text;

            options[5] = "false";
            if (radioButtonResultsPossible.IsChecked == true)
                options[5] = "true";

            options[6] = nrOfTimesVotingBox.Text;

            options[7] = "false";
            if (radioButtonNrPerAnswer.IsChecked == true)
                options[7] = "true";

            options[8] = m_chosedLayoutId.ToString();

            // Stays "-1" when music is off, whatever track is still selected.
            options[9] = "-1";
            if (playMusicBox.IsChecked == true)
                options[9] = Convert.ToString(musicComboBox.SelectedIndex);

            options[10] = Convert.ToString(languageComboBox.SelectedIndex);
            //apply all
            options[11] = "false";
            if (ApplyAllCheckBox.IsChecked == true)
                options[11] = "true";
            //correct answers on result slide
            options[12] = "false";
            if (CorrectAnswersOnResultSlide.IsChecked == true)
                options[12] = "true";
        }

        /// <summary>
        /// Reports AddVoteForm and stops any preview before closing, so playback does not go on
        /// once the window is gone.
        /// </summary>
        private void backBtn_Click(object sender, RoutedEventArgs e)
        {
            rActionCode = ActionDlg.AddVoteForm;

            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets the window be dragged from any area whose controls leave the left click
            // unhandled.
            DragMove();
        }


        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            rActionCode = ActionDlg.SaveSettings;
            // The only place SelectedLanguageIndex is updated, so a cancelled dialog keeps the old
            // value.
            _rSelectedLanguage = languageComboBox.SelectedIndex;

            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            rActionCode = ActionDlg.Cancel;

            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        /// <summary>
        /// Each layout handler stores its id and outlines its own thumbnail in "#0172AC" while the
        /// other three get white borders: own 0, post-it 1, branded 2, phones 3.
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
        /// Reads IsChecked instead of relying on which event fired, so one handler can serve both
        /// checking and unchecking.
        /// </summary>
        private void CorrectAnswersOnResultSlide_Checked(object sender, RoutedEventArgs e)
        {
            if (CorrectAnswersOnResultSlide.IsChecked == true)
            {
                correctLabel.Visibility = Visibility.Visible;
                correctAnswersBorder.Visibility = Visibility.Visible;
            }
            else
            {
                correctLabel.Visibility = Visibility.Collapsed;
                correctAnswersBorder.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Reports AddVoteForm, the same code as the back button.
        /// </summary>
        private void correctAnswersBtn_Click(object sender, RoutedEventArgs e)
        {
            rActionCode = ActionDlg.AddVoteForm;
            if (musicPlayer != null)
                musicPlayer.controls.stop();
            this.Close();
        }

        private void EditAnswersBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The link is opened by the shell; a Win32Exception, such as when nothing can open
                // it, is ignored.
                Process.Start(m_tabreactLink);
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter saves and closes. Escape and Backspace only act when the close or back button
            // is visible, matching the mode chosen in ShowDlg.
            if (e.Key == Key.Return)
            {
                saveBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape && CloseImgBtn.Visibility == Visibility.Visible)
            {
                closeBtn_Click(sender, e);
            }
            if (e.Key == Key.Back && backBtn.Visibility == Visibility.Visible)
            {
                backBtn_Click(sender, e);
            }
        }

        private void playMusicBox_Clicked(object sender, RoutedEventArgs e)
        {
            if (playMusicBox.IsChecked == true)
                EnableMusicControls(true);
            else
                EnableMusicControls(false);
        }

        /// <summary>
        /// Reverses the display-name change: "Happy Day" becomes m_runningDir + "Happy_Day.mp3".
        /// With no track selected, or no player, the exception is caught and logged.
        /// </summary>
        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string musicFileName = (string)musicComboBox.SelectedItem;
                musicFileName = musicFileName.Replace(" ", "_");
                musicFileName = musicFileName + ".mp3";
                string fullPathString = m_runningDir + musicFileName;
                musicPlayer.URL = fullPathString;
                musicPlayer.controls.play();
            }
            catch (Exception other)
            {
                string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
                string sEvent = other.ToString();
                try
                {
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

        private void pauseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Stops instead of pausing, so the next play starts the track again from the
            // beginning.
            if (musicPlayer != null)
                musicPlayer.controls.stop();
        }

        private void musicComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the track stops the one that is playing.
            if (musicPlayer != null)
                musicPlayer.controls.stop();
        }

        #region mouse events

        private void saveBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover uses the highlight colour from commonHEX, and leaving the button restores the
            // normal one.
            saveBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            saveBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }
        
        private void saveBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            saveBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            saveBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        #endregion

        /// <summary>
        /// The time limit can only be edited while the voting-closed notice is checked.
        /// </summary>
        private void showVotingIsClosedBox_Checked(object sender, RoutedEventArgs e)
        {
            timeLimitCheckBox.IsEnabled = true;
            timeLimitTextBox.IsEnabled = true;
        }

        private void showVotingIsClosedBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clearing the time limit box too means GetOptions writes options[3] as "false" while
            // the notice is off.
            timeLimitCheckBox.IsChecked = false;
            timeLimitCheckBox.IsEnabled = false;
            timeLimitTextBox.IsEnabled = false;
        }
    }
}
