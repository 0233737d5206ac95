/*
 * Shows a modal yes/no prompt for stopping a session and reports the answer through rActionCode.
 * The caller builds it with a parameters array and an optional owner handle, then calls ShowDlg.
 * ShowDlg blocks until yesBtn_Click or noBtn_Click sets the code and closes the window. The no
 * button gets the branded template, style and hover colors, while the yes button hovers between
 * shared CommonHex colors. Exceptions raised while the dialog runs go to the Windows event log.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Interop;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for StopSessionMsgBox.xaml
    /// </summary>
    public partial class StopSessionMsgBox : Window
    {
        private Assembly _thisAssembly;
        private String m_brandedColor;
        private String m_brandedHLColor;
        private String m_runningDir;
        //used for branded comp style
        private Style BrandStyle = new Style { TargetType = typeof(Button) };
        private String BrandTemplate =
        "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=\"Button\">" +
        "<Border Background=\"{TemplateBinding Background}\">" +
        "<ContentPresenter HorizontalAlignment = \"Center\" VerticalAlignment=\"Center\"/>" +
        "</Border>" +
        "</ControlTemplate>";
        BrushConverter converter = new BrushConverter();
        CommonHex commonHEX = new CommonHex();
        public ActionDlg rActionCode { get { return _rActionCode; } set { _rActionCode = value; } }
        /// <summary>
        /// The no button also sets Cancel, so a no click and a close without a click look the same
        /// to the caller.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;

        /// <summary>
        /// parameters needs at least four entries, indices 0 to 3; here the highlight color sits at
        /// index 3. A bad color string throws here, before ShowDlg can log anything.
        /// </summary>
        public StopSessionMsgBox(ref String[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();
			//Control window handle
            if (PPHandle != IntPtr.Zero)
            {
                // Setting the owner to the caller's native handle keeps this dialog above that
                // window.
                new WindowInteropHelper(this).Owner = PPHandle;
            }
			//Received parameters from the caller, and start processing
            m_brandedColor = parameters[1];
            m_brandedHLColor = parameters[3];
            //branding components
            BrandComponents();
            // This must be set before LoadAssemblyImage below; BrandComponents does not read it,
            // so calling that first does no harm.
            _thisAssembly = GetType().Assembly;
            // ShowDlg splits this title on '-' for the source and log names, so the prefix must
            // not contain '-'.
            Title = parameters[2] + @" - Stop session";

            m_runningDir = parameters[0];

            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            }
        }

        /// <summary>
        /// Colors the title bar, the no border and the no button, and gives the no button the flat
        /// template plus a style with the hand cursor.
        /// </summary>
        private void BrandComponents()
        {
            //top border
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            //noBtn border color
            noBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            //no button branding
            noBtn.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(BrandTemplate);
            noBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            //cancel btn
            BrandStyle.Setters.Add(new Setter(Control.BackgroundProperty, (Brush)converter.ConvertFromString(m_brandedColor)));
            BrandStyle.Setters.Add(new Setter(Control.CursorProperty, Cursors.Hand));
            // The setters are added before this assignment because a Style in use is sealed and
            // cannot take new setters.
            noBtn.Style = BrandStyle;
        }

        /// <summary>
        /// Decodes a manifest resource through a rewound MemoryStream into a frozen BitmapImage; a
        /// missing name throws at CopyTo.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            BitmapImage myBitmapImage = new BitmapImage();
            MemoryStream ms = new MemoryStream();

            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;
            myBitmapImage.BeginInit();
            myBitmapImage.StreamSource = ms;
            myBitmapImage.CacheOption = BitmapCacheOption.Default;
            myBitmapImage.EndInit();
            myBitmapImage.Freeze();

            return myBitmapImage;
        }

        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception e)
            {
				//Log event in event viewer if anything fails.
                String[] splitTitle = Title.Split('-');
                // With a prefix of "Vote", the title "Vote - Stop session" gives source "Vote "
                // and log " Stop session".
                String sourceName = splitTitle[0];
                String logName = splitTitle[1];

                String logMessage = e.ToString();

                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(sourceName))
                    {
                        System.Diagnostics.EventLog.CreateEventSource(sourceName, logName);
                    }
                    // The message is the full exception text, with its stack trace, under the
                    // fixed event ID 234.
                    System.Diagnostics.EventLog.WriteEntry(sourceName,
                        logMessage, System.Diagnostics.EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }

        }

        //=== ACTION EVENTS
        //no btn
        private void noBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }


        //yes btn - stop session
        private void yesBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only this handler reports StopSession.
            _rActionCode = ActionDlg.StopSession;
            this.Close();
        }

        //allow form to move
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {

            base.OnMouseLeftButtonDown(e);

            // Lets a left-button press anywhere not handled by a child control drag the dialog.
            DragMove();
        }

        

        private void yesBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // The yes border hovers between the shared highlight and normal colors; the leave
            // handler below restores the normal one.
            yesBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            yesBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void yesBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            yesBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            yesBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        private void noBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // The no border hovers with the branded highlight from parameters[3] and returns to
            // m_brandedColor on leave.
            noBorder.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
            noBtn.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
        }

        private void noBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            noBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            noBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);
        }
    }
}
