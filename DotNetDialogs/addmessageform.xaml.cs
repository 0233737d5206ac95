/*
 * A WPF dialog that takes a question and a list of correct answers separated by ';' and reports
 * how it was closed. The constructor styles the window from the parameters array and loads the
 * logo and close icon from embedded resources. SetAnswers has to run before ShowDlg, which blocks
 * until the window closes, and rActionCode and GetAnswers are read after it. While the question
 * box is empty it shows the grey placeholder m_messageText, and the focus handlers, GetAnswers and
 * the add button all compare against that placeholder. ShowDlg can switch the window into a mode
 * where only the correct answers can be edited.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Interop;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for AddMessageForm.xaml
    /// </summary>
    public partial class AddMessageForm : Window
    {
        /// <summary>
        /// Resource names passed to LoadAssemblyImage are looked up in this assembly.
        /// </summary>
        System.Reflection.Assembly _thisAssembly;
        /// <summary>
        /// The placeholder is told apart from typed text by value only, so a question typed as
        /// exactly this text counts as empty.
        /// </summary>
        string m_messageText = "Type your message";
        BrushConverter converter = new BrushConverter();
        /// <summary>
        /// This starts as Cancel, so any close that sets no code, such as Escape or the close
        /// button, reports Cancel.
        /// </summary>
        public ActionDlg rActionCode { get { return _rActionCode; } set { _rActionCode = value; } }
        ActionDlg _rActionCode = ActionDlg.Cancel;
        string m_productName;
        string m_runningDir;
        /// <summary>
        /// Both colours are kept only to style the warning box that addMessageBtn_Click opens.
        /// </summary>
        string m_BrandColor;
        string m_BrandHLColor;
        CommonHex commonHEX = new CommonHex();
        /// <summary>
        /// This is set by ShowDlg and decides which code the add button closes with.
        /// </summary>
        bool m_bshowOnlyCorrectAnswers;
        /// <summary>
        /// A PPHandle of IntPtr.Zero leaves the window without an owner.
        /// </summary>
        public AddMessageForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                // Making the native window the owner keeps this dialog above it.
                new WindowInteropHelper(this).Owner = PPHandle;
            }

            _thisAssembly = this.GetType().Assembly;
            // parameters holds the running directory at 0, the brand colour at 1, the product name
            // at 2, the highlight colour at 3 and the title text colour at 4, as for AddVoteForm.
            m_BrandColor = parameters[1];
            m_BrandHLColor = parameters[3];

            // Title border
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_BrandColor);
            // Product name
            m_productName = parameters[2];
            // Title text color
            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[4]);
            // ShowDlg splits this title on '-' to name its event log source and log.
            this.Title = m_productName + " - Add message";
            //directory
            m_runningDir = parameters[0];
            // Logo
            LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            // Close  
            CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
        }

        /// <summary>
        /// The name must be the full manifest resource name, for example
        /// "DotNetDialogs._res_dotnet.logo.png". The resource is copied into memory and decoded
        /// from there.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream imageStream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(imageStream);
            // CopyTo leaves the position at the end, so without this rewind the decoder would read
            // no bytes.
            imageStream.Position = 0;

            System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
            image.BeginInit();
            image.StreamSource = imageStream;
            image.CacheOption = BitmapCacheOption.Default;
            image.EndInit();
            // Freezing makes the image read-only, so it can be shared across threads.
            image.Freeze();
            return image;
        }

        public void ShowDlg(bool showonlycorrectanswers)
        {
            m_bshowOnlyCorrectAnswers = showonlycorrectanswers;
            if (showonlycorrectanswers)
            {
                // The question stays as it is and only its correct answers can be edited.
                advancedBorder.Visibility = Visibility.Collapsed;
                advancedRectangle.Visibility = Visibility.Collapsed;
                correctAnswersLabel.Visibility = Visibility.Visible;
                correctAnswersBox.Visibility = Visibility.Visible;
                correctAnswersHint.Visibility = Visibility.Visible;
                addMessagelabel.Content = "Question";
                messageTitle.IsEnabled = false;
                addMessageBtn.Content = "Save Correct Answers";
            }

            // Any exception raised while the dialog is shown is written to the Windows event log
            // instead of reaching the caller.
            try { this.ShowDialog(); }
            catch (Exception e)
            {
                // Title is the product name plus " - Add message".
                string[] titleTag = this.Title.Split('-');
                // With the title "Example - Add message", the source is "Example " and the log is
                // " Add message".
                string sSource = titleTag[0];
                string sLog = titleTag[1];
                string sEvent = e.ToString();

                try
                {
                    // Creating a source registers it with the given log, and it must exist before
                    // WriteEntry can use it.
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
        /// answers[0] is the question and answers[1] its correct answers, separated by ';'.
        /// </summary>
        public void SetAnswers(ref string[] i_answers)
        {
            // i_answers needs at least two elements. An empty question shows the grey placeholder
            // instead.
            if (i_answers[0] != "")
            {
                messageTitle.Text = i_answers[0];
                messageTitle.Foreground = (Brush)converter.ConvertFromString("#666666");
            }
            else
            {
                messageTitle.Text = m_messageText;
                messageTitle.Foreground = (Brush)converter.ConvertFromString("#ADADAD");
            }
            correctAnswersBox.Text = i_answers[1];
        }

        /// <summary>
        /// The placeholder goes out as an empty question.
        /// </summary>
        public void GetAnswers(ref string[] o_answers)
        {
            o_answers[0] = messageTitle.Text;
            // This maps the placeholder back to "", so a caller never receives it as a question.
            if (messageTitle.Text == m_messageText)
            {
                o_answers[0] = "";
            }
            o_answers[1] = correctAnswersBox.Text;
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }

        private void messageTitle_LostFocus(object sender, EventArgs e)
        {
            // Only an exactly empty box gets the placeholder back, and text made only of spaces
            // stays as it is.
            if (messageTitle.Text.Equals(""))
            {
                messageTitle.Text = m_messageText;
                messageTitle.Foreground = (Brush)converter.ConvertFromString("#ADADAD");
            }
        }

        private void messageTitle_GotFocus(object sender, EventArgs e)
        {
            // Focus clears the placeholder and darkens the text, so typing starts in an empty box.
            if (messageTitle.Text == m_messageText)
            {
                messageTitle.Text = "";
                messageTitle.Foreground = (Brush)converter.ConvertFromString("#666666");
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove moves the window for any left press that no child control has handled.
            this.DragMove();
        }

        private void addMessageBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only the placeholder, "" and a single space are rejected. Two spaces, for example,
            // pass.
            if (messageTitle.Text == m_messageText || messageTitle.Text == "" || messageTitle.Text == " ")
            {
                InnerWarningMsgBox warningform = new InnerWarningMsgBox(m_productName, m_runningDir, m_BrandColor, m_BrandHLColor);
                warningform.ShowDlg("Please enter a question or statement for your message.");
            }
            else
            {
                this._rActionCode = ActionDlg.OK;
                // In correct-answers mode the form closes with AddMessageOptions instead of OK,
                // which is the same code the Advanced button returns.
                if (m_bshowOnlyCorrectAnswers)
                {
                    this._rActionCode = ActionDlg.AddMessageOptions;
                }
                this.Close();
            }
        }

        /// <summary>
        /// Advanced closes without checking the question, so the caller must handle the
        /// AddMessageOptions code whatever the box holds.
        /// </summary>
        private void advancedBtn_Click(object sender, RoutedEventArgs e)
        {
            this._rActionCode = ActionDlg.AddMessageOptions;
            this.Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return goes through the same checks as a click on the add button.
                addMessageBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape)
            {
                closeBtn_Click(sender, e);
            }
        }

        private void addMessageBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The border and the button are recoloured together so that the whole button area
            // shows the hover colour.
            addMessageBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            addMessageBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void addMessageBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            addMessageBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            addMessageBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
