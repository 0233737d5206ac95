/*
 * Shows a modal prompt that offers to start a slide show and reports the user's choice through
 * rActionCode and a do-not-show-again flag through GetDontShowAgain. The caller builds it from a
 * parameters array, then calls ShowDlg. ShowDlg blocks until a click handler or key handler sets
 * the action code and closes the window, and the caller then reads both results. Branding strings
 * color the title bar and the OK button, and the hover handlers swap colors. Exceptions raised
 * while the dialog runs are written to the Windows event log.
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
    /// Interaction logic for StartSlideShowForm.xaml
    /// </summary>
    public partial class StartSlideShowForm : Window
    {
        private Assembly _thisAssembly;
        private String m_gotoLink;
        /// <summary>
        /// Only tested for emptiness; a non-empty value turns on loading of the embedded images,
        /// which are not read from this directory.
        /// </summary>
        private String m_runningDir;
        private String m_brandedColor;
        private String m_brandedHLColor;
        //used for branded comp style
        private Style BrandStyle = new Style { TargetType = typeof(Button) };
        /// <summary>
        /// XAML for a Button template that draws just a Border filled with the button's own
        /// Background and a centered ContentPresenter, so the branded color shows without the
        /// default button chrome.
        /// </summary>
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
        /// Stays Cancel unless a button or key handler overwrites it, so closing the window any
        /// other way reports Cancel.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;

        /// <summary>
        /// parameters needs at least seven entries (indices 0 to 4 and 6 are read); a short array
        /// or a bad color string throws here, outside the logging in ShowDlg.
        /// </summary>
        public StartSlideShowForm(ref String[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();
			//set window handle for windows management
            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }
            //start processing
            _thisAssembly = GetType().Assembly;
            // Both colors must be stored before BrandComponents runs, since it reads them.
            m_brandedColor = parameters[1];
            m_brandedHLColor = parameters[4];
            //checkShowTip
            if (parameters[6] == "false")
            {
                // Only the exact lowercase string "false" hides the tip button; any other value,
                // including "False", leaves it shown.
                tipBtn.Visibility = System.Windows.Visibility.Hidden;
            }
            //branding components
            BrandComponents();

            // ShowDlg splits this title on '-' to name the event log, so the prefix must not
            // contain '-'. A prefix of "Vote" gives source "Vote " and log " Start slide show".
            Title = parameters[2] + @" - Start slide show";

            m_runningDir = parameters[0];
            m_gotoLink = parameters[3];

            if (m_runningDir != "")
            {
                // LoadAssemblyImage reads from _thisAssembly, which is set above.
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CongatulationsImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-congratulations.png");
            }
        }

        private void BrandComponents()
        {
            //top border
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            //okBtn border color
            okBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            //ok button branding
            okBtn.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(BrandTemplate);
            // This local Background outranks the Background setter of the style applied below, by
            // WPF value precedence.
            okBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            //cancel btn
            BrandStyle.Setters.Add(new Setter(Control.BackgroundProperty, (Brush)converter.ConvertFromString(m_brandedColor)));
            // All setters are added before the style is assigned, because WPF seals a Style once
            // it is in use and a later Setters.Add would throw.
            BrandStyle.Setters.Add(new Setter(Control.CursorProperty, Cursors.Hand));
            okBtn.Style = BrandStyle;
            
        }

        /// <summary>
        /// Copies the named manifest resource into a memory stream, rewinds it so the decoder reads
        /// from the start, and returns a frozen BitmapImage. A name missing from the assembly makes
        /// GetManifestResourceStream return null, so CopyTo throws.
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

        /// <summary>
        /// Blocks until a handler closes the window. If an exception escapes, the source is created
        /// when absent and the exception text is logged as an error with event ID 234; any
        /// event-log exception other than SecurityException leaves this method.
        /// </summary>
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
                String sourceName = splitTitle[0];
                String logName = splitTitle[1];

                String logMessage = e.ToString();

                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(sourceName))
                    {
                        System.Diagnostics.EventLog.CreateEventSource(sourceName, logName);
                    }
                    System.Diagnostics.EventLog.WriteEntry(sourceName,
                        logMessage, System.Diagnostics.EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
            
        }

        /// <summary>
        /// Writes 1 when the box is ticked, and 0 otherwise, including the indeterminate null
        /// state; the array must have at least one element.
        /// </summary>
        public void GetDontShowAgain(ref Int32[] dontshowagain)
        {
            dontshowagain[0] = 0;
            if (dontshowagainCheckBox.IsChecked == true)
            {
                dontshowagain[0] = 1;
            }

        }

        //=== ACTION EVENTS
        //START SLIDE SHOW
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            // The code is set before Close so it is in place when ShowDialog returns.
            _rActionCode = ActionDlg.StartSlideShow;
            this.Close();
        }


        //no btn
        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // This button reports ActionDlg.OK, so the caller can tell it from a window closed
            // without a click, which stays Cancel.
            _rActionCode = ActionDlg.OK;
            this.Close();
        }
        //allow form to move
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {

            base.OnMouseLeftButtonDown(e);

            // DragMove moves the window while the left button stays down, so a press not handled
            // by a child control drags the dialog.
            DragMove();
        }
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts as the start button and Backspace as the second button; other keys do
            // nothing.
            if (e.Key == Key.Return)
            {
                okBtn_Click(sender, e);
            }
            if (e.Key == Key.Back)
            {
                //also - call cancel
                cancelBtn_Click(sender, e);
            }
        }
        private void tipBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(m_gotoLink);
        }
        //mouse events
        private void startSSBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            startSSBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            startSSBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void startSSBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            startSSBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            startSSBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        private void okBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // The OK border hovers between the branded highlight color and m_brandedColor, while
            // the start border uses the shared CommonHex colors.
            okBorder.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
            okBtn.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
        }

        private void okBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            okBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            okBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);
        }
    }
}
