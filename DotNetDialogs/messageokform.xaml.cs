/*
 * Shows a modal message window with a single OK button, coloured from caller-supplied brand
 * colours. The constructor reads a parameter array for the running directory, the brand colour,
 * the application name and the hover colour, then styles the title bar and button. ShowDlg splits
 * the message on periods into separate lines and blocks until the window closes. Both the button
 * and the Enter and Escape keys set rActionCode to OK. Exceptions raised while showing the dialog
 * are written to the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using System.Windows.Resources;
using System.Windows.Interop;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for MessageOKForm.xaml
    /// </summary>
    public partial class MessageOKForm : Window
    {
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value; }
        }

        /// <summary>
        /// The style is filled in by BrandComponents and adds a background and a hand cursor for
        /// the OK button.
        /// </summary>
        Style BrandStyle = new Style { TargetType = typeof(Button) };
        /// <summary>
        /// The replacement template draws the button as a plain Border bound to Background. With
        /// it, the brand and hover colours show without the default button chrome.
        /// </summary>
        string BrandTemplate = @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=""Button""><Border Background=""{TemplateBinding Background}""><ContentPresenter HorizontalAlignment = ""Center"" VerticalAlignment=""Center""/></Border></ControlTemplate>";

        System.Reflection.Assembly _thisAssembly;
        string[] stringSeparators = new string[] { "." };

        private string m_runningDir;

        private string m_brandedColor;
        private string m_brandedHLColor;

        private BrushConverter converter = new BrushConverter();

        //------------------------------------------------------
        //
        //  Constructors
        //
        //------------------------------------------------------
        #region Constructors
        public MessageOKForm(ref string[] parameters, IntPtr PPHandle)
        {
            // Required to initialize variables
            InitializeComponent();

            // Set owner window
            if (PPHandle != IntPtr.Zero)
            {
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
                windowInteropHelper.Owner = PPHandle;
            }

            // Index 1 is the normal brand colour and index 3 the hover colour. Both must be
            // strings BrushConverter can parse.
            m_brandedColor = parameters[1];
            m_brandedHLColor = parameters[3];

            BrandComponents();

            this.Title = parameters[2] + " - Message OK";

            // Initialize private variables
            _thisAssembly = this.GetType().Assembly;

            m_runningDir = parameters[0];
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            }
        }
        #endregion

        private void BrandComponents()
        {
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            yesBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);

            // The template is parsed from XAML at runtime and assigned before the colours and
            // style are set.
            yesBtn.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(BrandTemplate);
            yesBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);

            // The locally set Background above takes precedence over this style setter. The
            // setter's visible effect is the hand cursor.
            BrandStyle.Setters.Add(new Setter(BackgroundProperty, (Brush)converter.ConvertFromString(m_brandedColor)));
            BrandStyle.Setters.Add(new Setter(CursorProperty, Cursors.Hand));
            yesBtn.Style = BrandStyle;
        }

        private BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream pngMemStream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(pngMemStream);
            pngMemStream.Position = 0;

            BitmapImage imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.StreamSource = pngMemStream;
            imageSource.CacheOption = BitmapCacheOption.Default;
            imageSource.EndInit();
            imageSource.Freeze();

            return imageSource;
        }

        public void ShowDlg(ref string[] msg)
        {
            // Each period ends a line. For "Hello. World." the parts are "Hello", " World" and "".
            // The first gets its period and a line break, the second-to-last is added bare, and
            // the last becomes "." with a break, giving "Hello." and " World." on two lines.
            string[] strList = msg[0].Split(stringSeparators, StringSplitOptions.None);
            for (int i = 0; i < strList.Length; i++)
            {
                if (i + 1 == strList.Length - 1)
                {
                    msgTextBlock.Inlines.Add(new Run(strList[i]));
                }
                else
                {
                    msgTextBlock.Inlines.Add(new Run(strList[i] + @"."));
                    msgTextBlock.Inlines.Add(new LineBreak());
                }
            }

            try
            {
                this.ShowDialog();
            }
            catch (Exception ex)
            {
                // As in the login form, the source and log names come from either side of the '-'
                // in the title, with spaces kept.
                string[] strAppSource = this.Title.Split('-');
                string sSource = strAppSource[0];
                string sLog = strAppSource[1];
                string sEvent = ex.ToString();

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

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.OK;
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Escape both confirm, so the only code this dialog sets is OK.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                OKBtn_Click(sender, e);
            }
        }

        private void yesBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover switches both the border and the button to the highlight colour. MouseLeave
            // restores the brand colour.
            yesBorder.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
            yesBtn.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
        }

        private void yesBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            yesBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            yesBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);
        }
    }
}
