/*
 * Runs a modal WPF dialog where the user writes a vote question and up to 26 lettered answers,
 * each of which can be marked correct. The caller builds the window with branding values, fills it
 * through SetAnswers, opens it with ShowDlg, then reads rActionCode and pulls the edited values
 * back through GetAnswers. Each answer is a Border row made by CreateAnswer, kept in answersList
 * in display order and shown by InsertAnswer. Empty fields hold placeholder text, and every reader
 * compares against that text to treat a field as empty. Exceptions in showing, loading, adding and
 * deleting are written to the Windows event log under a source and log name cut from the window
 * title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Effects;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for AddVoteForm.xaml
    /// </summary>
    public partial class AddVoteForm : Window
    {
        /// <summary>
        /// Equals the length of alphabet, because InsertAnswer indexes alphabet with
        /// VOTE_ANSWERS_COUNT. In the exchanged string array, slots 1 to 26 hold answers and slot
        /// 27 is just past this range.
        /// </summary>
        const int  MAX_VOTE_ANSWERS = 26;
        System.Reflection.Assembly _thisAssembly;
        /// <summary>
        /// A field whose text equals one of these placeholders counts as empty in GetAnswers, the
        /// checks and the focus handlers, so an answer typed as exactly this text is dropped like
        /// an empty one.
        /// </summary>
        string m_voteText = "Type your vote";
        string m_answerText = "Type your answer";
        BrushConverter converter = new BrushConverter();
        /// <summary>
        /// Number of rows added to answersStackPanel, which picks the next row letter; only
        /// delImg_Click resets it to 0, just before it rebuilds every row.
        /// </summary>
        int VOTE_ANSWERS_COUNT;
        /// <summary>
        /// Row k of this list is written to answer slot k + 1 by GetAnswers, so list order is the
        /// order the caller sees.
        /// </summary>
        List<Border> answersList = new List<Border>();
        /// <summary>
        /// The caller reads this after ShowDlg returns; it keeps Cancel unless the add or advanced
        /// button closes the window.
        /// </summary>
        public ActionDlg rActionCode { get { return _rActionCode; } set { _rActionCode = value; } }
        ActionDlg _rActionCode = ActionDlg.Cancel;
        string m_productName;
        string m_runningDir;
        string m_BrandColor;
        string m_BrandHLColor;
        CommonHex commonHEX = new CommonHex();
        /// <summary>
        /// Correct-answers mode: answer text is read-only and only the correct markers can change.
        /// </summary>
        bool m_bshowOnlyCorrectAnswers;
        char[] alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        /// <summary>
        /// parameters must hold at least five entries: [0] running directory, [1] brand colour, [2]
        /// product name, [3] highlight colour, [4] title text colour. The colours go through
        /// BrushConverter, so they must be strings it accepts, such as "#RRGGBB".
        /// </summary>
        public AddVoteForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                // An owned window stays in front of its owner and minimises with it, which keeps
                // the dialog above the host window.
                new WindowInteropHelper(this).Owner = PPHandle;
            }

            _thisAssembly = this.GetType().Assembly;
            m_BrandColor = parameters[1];
            m_BrandHLColor = parameters[3];

            // Title border
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_BrandColor);
            // Product name
            m_productName = parameters[2];
            // Title text color
            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[4]);
            // Error handlers split this title on '-' to get the event source and log: "Demo - Add
            // vote" gives source "Demo " and log " Add vote". A product name containing '-' shifts
            // that split.
            this.Title = m_productName + " - Add vote";
            //directory
            m_runningDir = parameters[0];
            // Logo
            LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            // Close  
            CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
        }

        /// <summary>
        /// Copies the named embedded resource into memory, decodes it and freezes it. The name must
        /// match a manifest resource exactly; for an unknown name GetManifestResourceStream returns
        /// null and CopyTo throws.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream imageStream = new MemoryStream();
            System.IO.Stream manifestResourceStream = _thisAssembly.GetManifestResourceStream(img);
            manifestResourceStream.CopyTo(imageStream);
            // CopyTo leaves the position at the end, so without this rewind the decoder would read
            // no bytes.
            imageStream.Position = 0;

            System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
            image.BeginInit();
            image.StreamSource = imageStream;
            image.CacheOption = BitmapCacheOption.Default;
            image.EndInit();
            // A frozen image cannot change and can be shared across threads.
            image.Freeze();
            return image;
        }

        /// <summary>
        /// Puts a row in a two-column grid with its letter on the left, then appends the grid and
        /// an invisible 2-pixel separator to answersStackPanel. It does not touch answersList, so
        /// callers add the row there themselves. VOTE_ANSWERS_COUNT is read before the increment:
        /// the first row is A and the third is C. A 27th insert without a reset would index past
        /// alphabet and throw.
        /// </summary>
        public void InsertAnswer(Border answer)
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });
            BrushConverter converter = new BrushConverter();
            TextBlock answerIndexTB = new TextBlock() { Text = alphabet[this.VOTE_ANSWERS_COUNT] + "" };
            answerIndexTB.Width = 24;
            answerIndexTB.VerticalAlignment = VerticalAlignment.Center;
            answerIndexTB.FontWeight = FontWeights.Normal;
            answerIndexTB.FontSize = 14;
            answerIndexTB.FontFamily = new FontFamily("Helvetica");
            answerIndexTB.Foreground = (Brush)converter.ConvertFromString("#4A4A4A");
            // The letter sits in the auto-width column 0, fixed at 24 wide, and the row fills the
            // star column 1.
            answer.SetValue(Grid.ColumnProperty, 1);
            answerIndexTB.SetValue(Grid.ColumnProperty, 0);
            grid.Children.Add(answer);
            grid.Children.Add(answerIndexTB);
            answersStackPanel.Children.Add(grid);
            Separator separator = new Separator();
            separator.Opacity = 0;
            separator.Height = 2;
            answersStackPanel.Children.Add(separator);
            // Scrolls down so a newly added row is visible.
            myScrollViewer.ScrollToBottom();
            answersStackPanel.InvalidateVisual();
            VOTE_ANSWERS_COUNT++;
        }

        /// <summary>
        /// Brings this window back to the front when it is called from outside.
        /// </summary>
        public void RestoreFocus()
        {
            this.Activate();
        }

        /// <summary>
        /// In correct-answers mode, hides the controls for adding answers, the checkbox and the
        /// advanced option, locks the question and relabels the dialog before showing it.
        /// ShowDialog blocks until Close is called, so SetAnswers must run before this call.
        /// </summary>
        public void ShowDlg(bool showonlycorrectanswers)
        {
            m_bshowOnlyCorrectAnswers = showonlycorrectanswers;
            if (showonlycorrectanswers)
            {
                addAnswerBorder.Visibility = Visibility.Collapsed;
                answersOnRSCheckBox.Visibility = Visibility.Collapsed;
                addAnswerRectangle.Visibility = Visibility.Collapsed;
                advancedBorder.Visibility = Visibility.Collapsed;
                advancedRectangle.Visibility = Visibility.Collapsed;
                EditQuestionsLabel.Visibility = Visibility.Visible;
                EditQuestionsStack.Visibility = Visibility.Visible;
                addVotelabel.Content = "Question";
                voteTitle.IsEnabled = false;
                overlayLabel.Visibility = Visibility.Visible;
                addAnswersLabel.Content = "Select correct answer";
                addVoteBtn.Content = "Save Correct Answer";
            }

            try { this.ShowDialog(); }
            catch (Exception e)
            {
                // The title needs a '-' here; without one, titleTag[1] throws inside the catch and
                // that exception is not handled.
                string[] titleTag = this.Title.Split('-');
                string sSource = titleTag[0];
                string sLog = titleTag[1];
                string sEvent = e.ToString();

                try
                {
                    // A new source is registered under the log name from the title before the
                    // first entry is written; later calls find it and write straight away.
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
        /// i_answers needs at least 28 entries: [0] question, [1..26] answers and [27] "true" or
        /// "false" for the checkbox. correctIndices[k] belongs to answer k + 1. Empty slots are
        /// skipped, so answers stored in slots 1 and 3 become rows A and B. Rows are appended to
        /// answersList, which is not cleared here.
        /// </summary>
        public void SetAnswers(ref string[] i_answers, ref bool[] correctIndices, bool showonlycorrectanswers)
        {
            try
            {
                m_bshowOnlyCorrectAnswers = showonlycorrectanswers;
                // Set before any row is made, because CreateAnswer reads this checkbox to decide
                // whether correct markers start visible.
                answersOnRSCheckBox.IsChecked = i_answers[27] == "true";
                bool answersExists = false;

                // A stored question uses the text colour; an empty one shows the placeholder in
                // its lighter colour.
                if (i_answers[0] != "")
                {
                    voteTitle.Text = i_answers[0];
                    voteTitle.Foreground = (Brush)converter.ConvertFromString("#666666");
                }
                else
                {
                    voteTitle.Text = m_voteText;
                    voteTitle.Foreground = (Brush)converter.ConvertFromString("#ADADAD");
                }

                // Checks whether any answer slot is filled before rows are built from the stored
                // answers.
                for (int i = 1; i <= MAX_VOTE_ANSWERS; i++)
                {
                    if (i_answers[i] != "")
                    {
                        answersExists = true;
                        break;
                    }
                }

                if (answersExists)
                {
                    voteTitle.Text = i_answers[0];
                    for (int i = 1; i <= MAX_VOTE_ANSWERS; i++)
                    {
                        if (i_answers[i] != "")
                        {
                            // CreateAnswer may tick the checkbox when an answer is correct, so
                            // markers on later rows also show.
                            answersList.Add(CreateAnswer(i_answers[i], correctIndices[i - 1]));
                        }
                    }
                }

                // Outside correct-answers mode there are always at least three rows: one stored
                // answer gets two placeholder rows. In correct-answers mode only stored answers
                // appear.
                int amountOfAnswersPrecreated = answersList.Count;
                if (!m_bshowOnlyCorrectAnswers)
                {
                    for (int i = amountOfAnswersPrecreated; i < 3; i++)
                    {
                        answersList.Add(CreateAnswer(m_answerText, false));
                    }
                }

                // Rows are inserted in list order, so letters follow slot order with the gaps
                // closed.
                foreach (Border answer in answersList)
                {
                    InsertAnswer(answer);
                }
            }
            catch (Exception e)
            {
                string[] titleTag = this.Title.Split('-');
                string sSource = titleTag[0];
                string sLog = titleTag[1];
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

        /// <summary>
        /// The arrays must hold at least 28 and 26 entries. Rows are written from slot 1 in
        /// answersList order, and slots past the last row up to 26 are cleared.
        /// </summary>
        public void GetAnswers(ref string[] o_answers, ref bool[] o_correctIndices)
        {
            // The placeholder question is returned as an empty string.
            o_answers[0] = voteTitle.Text;
            if (voteTitle.Text == m_voteText)
            {
                o_answers[0] = "";
            }
            int i = 1;

            foreach (Border answer in answersList)
            {
                // Each row has one TextBox, and its Images come in child order: delete icon first,
                // correct marker second, which is why index 1 is read.
                Grid grid = (Grid)answer.Child;
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                IEnumerable<Image> elementsImg = grid.Children.OfType<Image>();
                foreach (TextBox txtBox in elements)
                {
                    o_answers[i] = txtBox.Text;
                    // A marker tagged "on" counts as correct, whether or not it is visible.
                    o_correctIndices[i - 1] = !elementsImg.ElementAt(1).Tag.ToString().Equals("off");
                    // A row still holding the placeholder returns empty and not correct, whatever
                    // its marker shows.
                    if (txtBox.Text == m_answerText)
                    {
                        o_answers[i] = "";
                        o_correctIndices[i - 1] = false;
                    }
                }

                i++;
            }

            // Clears every slot after the last row, so answers removed in the dialog do not
            // survive from an earlier call.
            for (; i <= MAX_VOTE_ANSWERS; i++)
            {
                o_answers[i] = "";
                o_correctIndices[i - 1] = false;
            }

            o_answers[27] = (answersOnRSCheckBox.IsChecked == true) ? "true" : "false";

            // In correct-answers mode, when no answer at all is marked correct, slot 27 is forced
            // to "true" whatever the checkbox shows.
            if (m_bshowOnlyCorrectAnswers)
            {
                bool canbeHidden = false;
                for (i = 0; i < o_correctIndices.Length; i++)
                {
                    if (o_correctIndices[i])
                    {
                        canbeHidden = true;
                        break;
                    }
                }
                if (!canbeHidden)
                {
                    o_answers[27] = "true";
                }
            }
        }

        /// <summary>
        /// Closing through this button always reports Cancel.
        /// </summary>
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }

        /// <summary>
        /// Builds one answer row: a white rounded Border with a faint drop shadow holding a
        /// three-column grid of text box, correct marker and delete icon. The child order (text
        /// box, delete image, overlay border, correct image) is relied on by every handler that
        /// uses OfType and ElementAt, so reordering it breaks deleting, toggling and reading
        /// answers.
        /// </summary>
        public Border CreateAnswer(string answer, bool IsCorrect)
        {
            Border actualAnswer = new System.Windows.Controls.Border()
            {
                Background = System.Windows.Media.Brushes.White
            };
            BrushConverter converter = new BrushConverter();
            actualAnswer.BorderBrush = (System.Windows.Media.Brush)converter.ConvertFromString("#D7D7D7");
            actualAnswer.BorderThickness = new Thickness(1);
            actualAnswer.Height = 38;
            actualAnswer.CornerRadius = new CornerRadius(4);
            System.Windows.Media.Effects.DropShadowEffect elem_dropshadow = new System.Windows.Media.Effects.DropShadowEffect();
            // Opaque black set through scRGB; the 0.05 opacity below is what makes the shadow
            // faint, and direction 270 puts it under the row.
            elem_dropshadow.Color = new System.Windows.Media.Color { ScA = 1, ScR = 0, ScG = 0, ScB = 0 };
            elem_dropshadow.Direction = 270; elem_dropshadow.ShadowDepth = 2;
            elem_dropshadow.Opacity = 0.05; elem_dropshadow.BlurRadius = 4;
            actualAnswer.Effect = elem_dropshadow;

            TextBox content = new TextBox();
            content.FontSize = 14;
            content.FontFamily = new FontFamily("Helvetica");
            // The lighter placeholder colour is kept only when the text is the placeholder itself.
            content.Foreground = (Brush)converter.ConvertFromString("#ADADAD"); //placeholder color
            if (answer != m_answerText)
            {
                content.Foreground = (Brush)converter.ConvertFromString("#666666"); //actual text
            }
            content.Text = answer;
            content.BorderThickness = new Thickness(0);
            content.Height = 38;
            content.Padding = new Thickness(0);
            content.Margin = new Thickness(8, 8, 0, 0);
            // The focus handlers swap the placeholder in and out as the text box gains and loses
            // focus.
            content.GotFocus += txtAnswers_GotFocus;
            content.LostFocus += txtAnswers_LostFocus;
            if (m_bshowOnlyCorrectAnswers)
            {
                content.IsEnabled = false;
            }
            Image delImg = new Image();
            delImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.delete-icon.png");
            delImg.Width = 16;
            delImg.Height = 16;
            delImg.Cursor = System.Windows.Input.Cursors.Hand;
            delImg.MouseDown += new MouseButtonEventHandler(delImg_Click);
            if (m_bshowOnlyCorrectAnswers)
            {
                delImg.Visibility = Visibility.Collapsed;
            }

            string correctImgResource = "DotNetDialogs._res_dotnet.correct-off.png";
            string tag = "off";
            if (IsCorrect)
            {
                // Ticking the window-wide checkbox here is a side effect, so every row created
                // afterwards shows its marker.
                answersOnRSCheckBox.IsChecked = true;
                correctImgResource = "DotNetDialogs._res_dotnet.correct-on.png";
                tag = "on";
            }
            Image correctImg = new Image();
            correctImg.Source = LoadAssemblyImage(correctImgResource);
            correctImg.Width = 18;
            correctImg.Height = 18;
            correctImg.Cursor = System.Windows.Input.Cursors.Hand;
            correctImg.Tag = tag;
            correctImg.MouseDown += new MouseButtonEventHandler(correctImg_Click);
            Border overlayCI = new Border();
            overlayCI.Background = System.Windows.Media.Brushes.White;
            overlayCI.BorderBrush = (System.Windows.Media.Brush)converter.ConvertFromString("#EAEAEA");
            overlayCI.BorderThickness = new Thickness(1);
            // Outside correct-answers mode, markers are hidden only when the checkbox is
            // explicitly false; in correct-answers mode they are always shown.
            if (!m_bshowOnlyCorrectAnswers)
            {
                if (answersOnRSCheckBox.IsChecked == false)
                {
                    correctImg.Visibility = Visibility.Collapsed;
                    overlayCI.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                correctImg.Visibility = Visibility.Visible;
                overlayCI.Visibility = Visibility.Visible;

            }
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(400, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(30, GridUnitType.Pixel) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(30, GridUnitType.Pixel) });
            content.SetValue(Grid.ColumnProperty, 0);
            correctImg.SetValue(Grid.ColumnProperty, 1);
            // The overlay and the marker share column 1; the marker is added after the overlay, so
            // it is drawn on top.
            overlayCI.SetValue(Grid.ColumnProperty, 1);
            delImg.SetValue(Grid.ColumnProperty, 2);
            grid.Children.Add(content);
            grid.Children.Add(delImg);
            grid.Children.Add(overlayCI);
            grid.Children.Add(correctImg);

            actualAnswer.Child = grid;
            return actualAnswer;
        }

        /// <summary>
        /// Ignores the sender and restores the placeholder in the first row, in list order, whose
        /// text is empty. That row's marker is also reset to off. At most one row is changed per
        /// call.
        /// </summary>
        protected void txtAnswers_LostFocus(object sender, EventArgs e)
        {
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                IEnumerable<Image> elementsImg = grid.Children.OfType<Image>();
                if (elements.ElementAt(0).Text.Equals(""))
                {
                    elements.ElementAt(0).Text = m_answerText;
                    elements.ElementAt(0).Foreground = (Brush)converter.ConvertFromString("#ADADAD");

                    elementsImg.ElementAt(1).Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.correct-off.png");
                    elementsImg.ElementAt(1).Tag = "off";

                    break;
                }
            }
        }

        /// <summary>
        /// Finds the row whose text box raised the event and clears its placeholder so typing
        /// starts on an empty field in the text colour. Real text is left as it is.
        /// </summary>
        protected void txtAnswers_GotFocus(object sender, EventArgs e)
        {
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                if (sender.Equals(elements.ElementAt(0)))
                {
                    if (elements.ElementAt(0).Text.Equals(m_answerText))
                    {
                        elements.ElementAt(0).Text = "";
                        elements.ElementAt(0).Foreground = (Brush)converter.ConvertFromString("#666666");
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Puts the question placeholder back when the field is left empty.
        /// </summary>
        private void voteTitle_LostFocus(object sender, EventArgs e)
        {
            if (voteTitle.Text.Equals(""))
            {
                voteTitle.Text = m_voteText;
                voteTitle.Foreground = (Brush)converter.ConvertFromString("#ADADAD");
            }
        }

        private void voteTitle_GotFocus(object sender, EventArgs e)
        {
            if (voteTitle.Text == m_voteText)
            {
                voteTitle.Text = "";
                voteTitle.Foreground = (Brush)converter.ConvertFromString("#666666");
            }
        }

        /// <summary>
        /// Finds the index of the row whose delete icon was clicked, removes it, then rebuilds
        /// every row so the letters close up: deleting B from A, B, C leaves A, B. Rows are
        /// recreated from their text with IsCorrect false, so all correct markers return to off. If
        /// no row matches, i equals the row count, RemoveAt throws and the error is logged.
        /// </summary>
        protected void delImg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int i = 0;
                foreach (Border answer in answersList)
                {
                    Grid grid = (Grid)answer.Child;
                    IEnumerable<Image> elements = grid.Children.OfType<Image>();
                    if (sender.Equals(elements.ElementAt(0)))
                    {
                        break;
                    }
                    i++;
                }
                answersList.RemoveAt(i);
                //reset answerscount 
                VOTE_ANSWERS_COUNT = 0;
                // A copy is taken because answersList is cleared and refilled while the old rows
                // are read.
                List<Border> lst = answersList.ToList();
                answersStackPanel.Children.Clear();
                answersList.Clear();

                foreach (Border answer in lst)
                {
                    Grid grid = (Grid)answer.Child;
                    IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();

                    Border actualAnswer = CreateAnswer(elements.ElementAt(0).Text, false);
                    answersList.Add(actualAnswer);
                    InsertAnswer(actualAnswer);
                }

                // Restores the minimum of three rows after a deletion.
                for (int j = lst.Count; j < 3; j++)
                {
                    Border actualAnswer = CreateAnswer(m_answerText, false);
                    answersList.Add(actualAnswer);
                    InsertAnswer(actualAnswer);
                }
            }
            catch (Exception e1)
            {
                string[] titleTag = this.Title.Split('-');
                string sSource = titleTag[0];
                string sLog = titleTag[1];
                string sEvent = e1.ToString();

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
        /// Toggles the marker of the clicked row between on and off, changing both the image and
        /// the Tag that GetAnswers reads. Rows holding the placeholder or no text are ignored, so
        /// an unfilled answer cannot be marked correct.
        /// </summary>
        private void correctImg_Click(object sender, RoutedEventArgs e)
        {
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<Image> elementsImg = grid.Children.OfType<Image>();
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                if (sender.Equals(elementsImg.ElementAt(1)))
                {
                    if (elements.ElementAt(0).Text == m_answerText || elements.ElementAt(0).Text == "")
                        return;

                    if (elementsImg.ElementAt(1).Tag.ToString().Equals("off"))
                    {
                        elementsImg.ElementAt(1).Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.correct-on.png");
                        elementsImg.ElementAt(1).Tag = "on";
                    }
                    else
                    {
                        elementsImg.ElementAt(1).Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.correct-off.png");
                        elementsImg.ElementAt(1).Tag = "off";
                    }

                    break;
                }
            }
        }

        private void addAnswerBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stops at 26 rows, which keeps the next letter inside alphabet.
                if (VOTE_ANSWERS_COUNT >= MAX_VOTE_ANSWERS)
                {
                    return;
                }
                Border actualAnswer = CreateAnswer(m_answerText, false);
                answersList.Add(actualAnswer);
                InsertAnswer(actualAnswer);
            }
            catch (Exception e1)
            {
                string[] titleTag = this.Title.Split('-');
                string sSource = titleTag[0];
                string sLog = titleTag[1];
                string sEvent = e1.ToString();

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
        /// Lets the user drag the borderless window by any spot that does not handle the click
        /// itself.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }
        /// <summary>
        /// Returns true when an empty row comes before a filled one. Only placeholder text counts
        /// as empty here. Example: rows "Yes", placeholder, "No" give empty [1] and answered [0,
        /// 2]; 1 &lt; 2, so the result is true.
        /// </summary>
        private bool CheckForNonConsecutiveAnswers()
        {
            bool result = false;
            int answerIndex = 0;
            List<int> answeredIndices = new List<int>();
            List<int> emptyAnswerIndices = new List<int>();
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                foreach (TextBox txtBox in elements)
                {
                    if (txtBox.Text == m_answerText)
                    {
                        emptyAnswerIndices.Add(answerIndex);
                    }
                    else
                    {
                        answeredIndices.Add(answerIndex);
                    }

                }

                answerIndex++;
            }

            // Both lists are in ascending order, so the result is true exactly when the first
            // empty index is below the last answered index.
            for (int i = 0; i < emptyAnswerIndices.Count; i++)
            {
                for (int j = i; j < answeredIndices.Count; j++)
                {
                    if (emptyAnswerIndices[i] < answeredIndices[j])
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Collects the non-placeholder texts, then compares each with the rows after its own
        /// position and paints the first exact, case-sensitive match red. Text positions line up
        /// with row positions only because addVoteBtn_Click first rejects gaps, so filled rows come
        /// first. Example: "Yes", "No", "Yes": the first text matches row 2, which turns red.
        /// </summary>
        private bool CheckForDuplicates()
        {
            bool foundDuplicates = false;
            int answerIndex = 1;
            List<string> allAnswers = new List<string>();
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                foreach (TextBox txtBox in elements)
                {
                    if (txtBox.Text != m_answerText)
                    {
                        allAnswers.Add(txtBox.Text);
                    }
                }
                answerIndex++;
            }
            answerIndex = 0;
            foreach (string answer in allAnswers)
            {
                int j = answerIndex + 1;
                for (; j < answersList.Count; j++)
                {
                    Grid grid = (Grid)answersList[j].Child;
                    IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                    foreach (TextBox txtBox in elements)
                    {
                        if (answer == txtBox.Text)
                        {
                            txtBox.Foreground = (Brush)converter.ConvertFromString("#FF0000");
                            foundDuplicates = true;
                            break;
                        }
                    }

                    if (foundDuplicates)
                    {
                        break;
                    }
                }

                if (foundDuplicates)
                {
                    break;
                }

                answerIndex++;
            }

            allAnswers.Clear();
            return foundDuplicates;
        }
        /// <summary>
        /// Counts rows that are not the placeholder, empty or a single space; fewer than two is
        /// reported as too few.
        /// </summary>
        private bool CheckForAmountOfAnswers()
        {
            bool tooFewAnswers = false;
            List<string> allAnswers = new List<string>();
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<TextBox> elements = grid.Children.OfType<TextBox>();
                foreach (TextBox txtBox in elements)
                {
                    if (txtBox.Text != m_answerText && txtBox.Text != "" && txtBox.Text != " ")
                    {
                        allAnswers.Add(txtBox.Text);
                    }
                }
            }
            if (allAnswers.Count < 2)
            {
                tooFewAnswers = true;
            }
            return tooFewAnswers;
        }

        /// <summary>
        /// Runs the checks in order (question, gaps, count, duplicates) and shows only the first
        /// failure, leaving the window open. When all checks pass, it sets OK, or AddVoteOptions in
        /// correct-answers mode, and closes so ShowDialog returns.
        /// </summary>
        private void addVoteBtn_Click(object sender, RoutedEventArgs e)
        {
            InnerWarningMsgBox warningform = new InnerWarningMsgBox(m_productName, m_runningDir, m_BrandColor, m_BrandHLColor);
            if (voteTitle.Text == m_voteText || voteTitle.Text == "" || voteTitle.Text == " ")
            {
                warningform.ShowDlg("Please enter a question or statement for your vote.");
            }

            else if (CheckForNonConsecutiveAnswers())
            {
                warningform.ShowDlg("You can't have empty vote answers between valid ones.");
            }
            else if (CheckForAmountOfAnswers())
            {
                warningform.ShowDlg("Please type at least two vote options/answers.");
            }
            else if (CheckForDuplicates())
            {
                warningform.ShowDlg("You can't have duplicate vote answers.");
            }
            else
            {
                this._rActionCode = ActionDlg.OK;
                if (m_bshowOnlyCorrectAnswers)
                {
                    this._rActionCode = ActionDlg.AddVoteOptions;

                }
                this.Close();
            }
        }

        /// <summary>
        /// Closes without validation and reports AddVoteOptions.
        /// </summary>
        private void advancedBtn_Click(object sender, RoutedEventArgs e)
        {
            this._rActionCode = ActionDlg.AddVoteOptions;
            this.Close();
        }

        /// <summary>
        /// Shows or hides the correct marker, its overlay and overlayLabel on every row to match
        /// the checkbox. Hiding leaves each marker's Tag unchanged, so GetAnswers still reports
        /// rows marked on.
        /// </summary>
        private void answersOnRSCheckBox_Clicked(object sender, RoutedEventArgs e)
        {
            foreach (Border answer in answersList)
            {
                Grid grid = (Grid)answer.Child;
                IEnumerable<Image> images = grid.Children.OfType<Image>();
                IEnumerable<Border> borders = grid.Children.OfType<Border>();
                if (answersOnRSCheckBox.IsChecked == true)
                {
                    images.ElementAt(1).Visibility = Visibility.Visible;
                    borders.ElementAt(0).Visibility = Visibility.Visible;
                    overlayLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    answer.Background = System.Windows.Media.Brushes.White;
                    images.ElementAt(1).Visibility = Visibility.Collapsed;
                    borders.ElementAt(0).Visibility = Visibility.Collapsed;
                    overlayLabel.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void tipBtn_Click(object sender, RoutedEventArgs e)
        {
            // Passes the TIPS resource string to Process.Start.
            Process.Start(DotNetDialogs.Properties.Resources.TIPS);
        }

        /// <summary>
        /// Return runs the same validation as the add button, and Escape cancels like the close
        /// button.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                addVoteBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape)
            {
                closeBtn_Click(sender, e);
            }

        }

        private void addVoteBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover colours come from CommonHex and are restored to the normal button colour on
            // mouse leave.
            addVoteBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            addVoteBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void addVoteBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            addVoteBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            addVoteBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
