/*
 * A modal WPF warning dialog that shows one message with a single button and brand colors. The
 * constructor makes a running process whose main window title ends in "PowerPoint" the dialog's
 * owner. It then sets the title, colors the title border and the yes button, and loads an embedded
 * logo. ShowDlg puts the message in the label and blocks until the dialog closes. If showing
 * fails, the exception text goes to the Windows event log, under a source and log name cut from
 * the title.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Interop;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for InnerWarningMsgBox.xaml
    /// </summary>
    public partial class InnerWarningMsgBox : Window
    {
        /// <summary>
        /// Assembly whose embedded resources LoadAssemblyImage reads.
        /// </summary>
        private Assembly _thisAssembly;
        private string m_runningDir;
        /// <summary>
        /// Normal and hover colors as strings. They are converted to brushes each time they are
        /// used, so each must be a form BrushConverter accepts, such as "#FF336699" or a color
        /// name.
        /// </summary>
        private string m_brandedColor;
        private string m_brandedHLColor;

        private Style BrandStyle = new Style { TargetType = typeof(Button) };

        /// <summary>
        /// Template that draws only a border filled with the button's Background around centered
        /// content, so the branded color is what shows.
        /// </summary>
        private string BrandTemplate = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=\"Button\">" +
                    "<Border Background=\"{TemplateBinding Background}\">" +
                        "<ContentPresenter HorizontalAlignment = \"Center\" VerticalAlignment=\"Center\"/>" +
                    "</Border>" +
                "</ControlTemplate>";

        BrushConverter converter = new BrushConverter();

        public InnerWarningMsgBox(string productName, string runningdir, string backColor, string backHLColor)
        {
            InitializeComponent();

            //Set the PowerPoint window as parent of this dialog
            Process[] processes = Process.GetProcesses();
            // Only the first matching process is used; if none matches, the dialog has no owner.
            foreach (Process proc in processes)
            {
                if (proc.MainWindowTitle.EndsWith("PowerPoint", StringComparison.InvariantCultureIgnoreCase))
                {
                    WindowInteropHelper helper = new WindowInteropHelper(this);
                    helper.Owner = proc.MainWindowHandle;
                    break;
                }
            }

            Title = productName + " - Inner warning";

            _thisAssembly = this.GetType().Assembly;

            m_brandedColor = backColor;
            m_brandedHLColor = backHLColor;

            BrandComponents();

            m_runningDir = runningdir;
            // A null directory also differs from "", so it loads the logo too.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png"); //default logo
            }

        }

        private void BrandComponents()
        {
            //Title collor - Making sure that we have reference in "Background" for colors
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_brandedColor);

            //button
            yesBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            yesBtn.Template = (ControlTemplate)XamlReader.Parse(BrandTemplate);
            yesBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);

            BrandStyle.Setters.Add(new Setter(Control.BackgroundProperty, (Brush)converter.ConvertFromString(m_brandedColor)));
            BrandStyle.Setters.Add(new Setter(Control.CursorProperty, Cursors.Hand));
            yesBtn.Style = BrandStyle;
        }

     
        /// <summary>
        /// Copies the embedded resource into memory and rewinds to position 0 so the decoder reads
        /// from the start. A wrong resource name makes GetManifestResourceStream return null, and
        /// CopyTo then throws.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = ms;
            bitmap.CacheOption = BitmapCacheOption.Default;
            bitmap.EndInit(); //Bitmap is ready to use and will not be changed in the future
            bitmap.Freeze(); // Make it publically usable across threads
            return bitmap;
        }

        public void ShowDlg(string message)
        {
            try
            {
                WarningLabel.Content = message;
                // Blocks until the dialog closes through OKBtn_Click or the window itself.
                this.ShowDialog();
            }   
            catch (System.Exception ex)
            { 
              
               // For productName "Demo", the title "Demo - Inner warning" gives source "Demo " and
               // log " Inner warning". A product name that contains '-' leaves only its first part
               // as the source.
               string[] titleBits = this.Title.Split('-');
               string sSource = titleBits[0];
               string sLog = titleBits[1];

               string sEvent = ex.ToString();
           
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

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Return closes the dialog the same way the button does.
            if(e.Key == Key.Return)
            {
                OKBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// Hover swaps both the border and the button to the highlight color; yesBorder_MouseLeave
        /// sets them back.
        /// </summary>
        private void yesBorder_MouseEnter(object sender, MouseEventArgs e)
        {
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
