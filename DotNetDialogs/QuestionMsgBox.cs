/*
 * A modal question dialog that asks the user to pick one of two answers and records the choice in
 * rActionCode, which starts as Cancel and becomes Yes or No. The constructor reads colours, title
 * text and a view number from the parameters array. It uses the view number to relabel the
 * buttons, then brands the "no" button with a template and style built at run time. ShowDlg splits
 * the message into lines and blocks in ShowDialog until a button, Enter or Escape closes the
 * window. If showing fails, the exception is written to the Windows event log under a source and
 * log name cut from the window title.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for QuestionMsgBox.xaml
    /// </summary>
    public partial class QuestionMsgBox : Window
    {
        #region Private Members

        /// <summary>
        /// Set in the constructor before the logo is loaded, because LoadAssemblyImage reads
        /// embedded resources through it.
        /// </summary>
        Assembly _thisAssembly;
        /// <summary>
        /// Receives its setters in BrandComponents; a WPF style is sealed once applied, so adding
        /// setters a second time would throw, and BrandComponents must run only once per instance.
        /// </summary>
        Style BrandStyle = new Style
        {
            TargetType = typeof(Button)
        };

        /// <summary>
        /// Parsed at run time into noBtn's ControlTemplate; the Border takes the button's
        /// Background through TemplateBinding, so the background changes made in the hover handlers
        /// show through, and the content stays centred.
        /// </summary>
        string BrandTemplate = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=\"Button\"><Border Background=\"{TemplateBinding Background}\"><ContentPresenter HorizontalAlignment = \"Center\" VerticalAlignment=\"Center\"/></Border></ControlTemplate>";
        /// <summary>
        /// ShowDlg splits the message at every '.' with this, keeping empty pieces.
        /// </summary>
        string[] stringSeparators = new string[] { "." };
        
        string m_brandedColor;
        string m_brandedHLColor;
        string m_runningDir;
        /// <summary>
        /// Parsed from parameters[5]; only 2 and 3 change the button labels.
        /// </summary>
        int m_View;

        BrushConverter converter = new BrushConverter();
        CommonHex commonHEX = new CommonHex();

        #endregion

        #region public members
        /// <summary>
        /// Stays Cancel when the window closes by any route other than the yes/no buttons or the
        /// Enter/Escape keys.
        /// </summary>
        ActionDlg _rActionCode = ActionDlg.Cancel;
       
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

        #endregion

        #region Constructor

        ///string[] parameters - array of message box style & display parameters
        ///  m_runningDir = parameters[0];
        ///  m_brandedColor = parameters[1];
        ///  parameters[2] - title text
        ///  m_brandedHLColor = parameters[3];
        ///  m_View = parameters[5]
        /// 
        /// IntPtr PPHandle to set to current instance of owner window

        public QuestionMsgBox(ref string[] parameters, IntPtr PPHandle)
        {
            
            InitializeComponent();
            if (PPHandle != IntPtr.Zero)
                new WindowInteropHelper(this).Owner = PPHandle;

            _thisAssembly = this.GetType().Assembly;
            
            /////initiate brand colors

                m_brandedColor = parameters[1];
                m_brandedHLColor = parameters[3];
                
                // Convert.ToInt32 throws FormatException on non-numeric text; values other than 2
                // or 3 keep the labels set in XAML.
                m_View = System.Convert.ToInt32(parameters[5]);
            switch (m_View)
            {
                case 2:
                    yesBtn.Content = "Retry";
                    noBtn.Content = "Cancel";
                    break;
                
                case 3:
                    yesBtn.Content = "Start session here";
                    noBtn.Content = "Cancel";
                    break;
            }
            
            // Must follow the read of parameters[1], because every brush in BrandComponents is
            // converted from m_brandedColor.
            BrandComponents();

            // The " - " suffix matters: the catch in ShowDlg splits the title on '-' to get the
            // event source and log names.
            this.Title = parameters[2] + " - Question";
            /////get logo dir
            m_runningDir = parameters[0];
            // In this class the directory is only tested for being non-empty; the logo itself
            // comes from an embedded resource.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            }
            

            
        }

        #endregion

        #region private function

        /// <summary>
        /// Paints the title bar, no-border and no-button in the branded colour, then swaps in the
        /// parsed template. The colour is set both directly and through a style setter with a hand
        /// cursor; the direct value outranks the style setter, so the hover handlers can still
        /// change it.
        /// </summary>
        private void BrandComponents()
        {
            this.BorderTitle.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            noBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            noBtn.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(BrandTemplate);
            noBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            BrandStyle.Setters.Add(new Setter(Button.BackgroundProperty, 
                (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor)));
            BrandStyle.Setters.Add(new Setter(Button.CursorProperty, Cursors.Hand));

            noBtn.Style = BrandStyle;
        }

        /// <summary>
        /// Copies the named manifest resource into memory and decodes it as a BitmapImage. A name
        /// that is not embedded yields a null stream, and the copy then throws.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            /////load embedded bitmap image

            MemoryStream stream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(stream);
            // CopyTo leaves the position at the end, so it is rewound or the image would read no
            // bytes.
            stream.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.Default;
            image.EndInit();
            // A frozen image is immutable and can be shared across threads.
            image.Freeze();
            return image;
        }

        /// <summary>
        /// Shows this instance.
        /// string[] msg - array of message box display strings
        ///  m_MainMsg = msg[0];
        /// </summary>
        public void ShowDlg(ref string[] msg)
        {
            try
            {
                // For example, "Save changes. Continue?" splits into "Save changes" and "
                // Continue?". That is an even count, so each piece gets its own line.
                string[] tempSplit = msg[0].Split(stringSeparators, StringSplitOptions.None);
                // With an odd count, such as "A. B." giving "A", " B" and "", the message is shown
                // unsplit as one run.
                if (tempSplit.Length % 2 == 0)
                {
                    for (int i = 0; i < tempSplit.Length; i++)
                    {
                        string dotStr = "";
                        // The split removed the dot; it is put back only after a piece ending in a
                        // letter, so "Save changes" becomes "Save changes." while " Continue?"
                        // stays unchanged.
                        if (tempSplit[i].Length > 0 && Char.IsLetter(tempSplit[i][tempSplit[i].Length - 1]))
                        {
                            dotStr = ".";
                        }
                        msgTextBlock.Inlines.Add(new System.Windows.Documents.Run(tempSplit[i] + dotStr));
                        msgTextBlock.Inlines.Add(new System.Windows.Documents.LineBreak());
                    }
                }
                else
                {
                    msgTextBlock.Inlines.Add(new System.Windows.Documents.Run(msg[0]));
                }

                // Blocks until a handler calls Close; the caller then reads rActionCode.
                this.ShowDialog();
            }

            catch (Exception ex)
            {
                MessageBox.Show("exception");
                // A title of "App - Question" gives source "App " and log name " Question", spaces
                // included. If the title text itself contains '-', only the part before the first
                // one becomes the source.
                string[] tempTitle = Title.Split('-');
                string source = tempTitle[0];
                string logName = tempTitle[1];
                string message = ex.ToString();
                try
                {
                    if (!EventLog.SourceExists(source))
                        EventLog.CreateEventSource(source, logName);

                    EventLog.WriteEntry(source, message, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
                
            }
        }


        #endregion

        #region handlers

        /// <summary>
        /// Each button stores its answer before closing, so the value is already set when
        /// ShowDialog returns.
        /// </summary>
        private void yesBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Yes;
            this.Close();
        }

        private void noBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.No;
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets the user drag the window by pressing anywhere on it.
            this.DragMove();
        }

        /// <summary>
        /// Enter answers Yes and Escape answers No, not Cancel.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                yesBtn_Click(sender, e);
            }
            if (e.Key == Key.Escape)
            {
                noBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// The yes button's border and button both switch to the shared highlight colour, and
        /// MouseLeave restores the shared normal colour.
        /// </summary>
        private void yesBorder_MouseEnter(object sender, MouseEventArgs e)
        { 
            
            yesBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            yesBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex); 
        }

        private void yesBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            yesBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            yesBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        /// <summary>
        /// The no button highlights with the branded highlight colour from parameters[3], not the
        /// shared one.
        /// </summary>
        private void noBorder_MouseEnter(object sender, MouseEventArgs e)
        {


            noBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedHLColor);
            noBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedHLColor);

        }

        /// <summary>
        /// Restores the branded colour that BrandComponents set, so the button looks as it did
        /// before the hover.
        /// </summary>
        private void noBorder_MouseLeave(object sender, MouseEventArgs e)
        {
        noBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
        noBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);


        }

        #endregion


    }
}
