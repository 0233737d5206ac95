/*
 * Shows a modal, draggable yes/no window for clearing session results, coloured from strings the
 * caller passes in. The constructor reads a string array, paints the title bar and the No button
 * in the brand colour, and loads the logo from an embedded resource. ShowDlg blocks until the
 * window closes and writes any exception to the Windows event log. The caller then reads
 * rActionCode, which the Yes and No handlers set just before they close the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Markup;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for ClearResultsForm.xaml
    /// </summary>
    public partial class ClearResultsForm : Window
    {
        private Assembly _thisAssembly;

        private string m_runningDir;
        private string m_brandedColor;
        private string m_brandedHLColor;

        Style BrandStyle = new Style { TargetType = typeof(Button) };
        /// <summary>
        /// Template that draws a button as a Border filled with the button's Background around
        /// centred content, so the button's look comes only from Background and not from the
        /// default button chrome.
        /// </summary>
        String BrandTemplate = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=\"Button\"><Border Background=\"{TemplateBinding Background}\"><ContentPresenter HorizontalAlignment = \"Center\" VerticalAlignment=\"Center\"/></Border></ControlTemplate>";

        /// <summary>
        /// Reads parameters[0] as the running directory, [1] the brand colour, [2] the product name
        /// and [3] the brand highlight colour. The colours are strings that BrushConverter accepts,
        /// such as "#7CC244".
        /// </summary>
        public ClearResultsForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }

            _thisAssembly = this.GetType().Assembly;

            // Both colour fields must be set before BrandComponents runs, because it reads them.
            m_brandedColor = parameters[1];
            m_brandedHLColor = parameters[3];

            BrandComponents();

            this.Title = parameters[2] + " - Clear session results";

            m_runningDir = parameters[0];

            // An empty running directory leaves the logo image unset.
            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            }
        }

        private void BrandComponents()
        {
            // Gives the No button the bare template, so the Background changes made by the hover
            // handlers are what the user sees.
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_brandedColor);

            noBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            noBtn.Template = (ControlTemplate)XamlReader.Parse(BrandTemplate);
            noBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);

            BrandStyle.Setters.Add(new Setter(Control.BackgroundProperty, (Brush)converter.ConvertFromString(m_brandedColor)));
            BrandStyle.Setters.Add(new Setter(FrameworkElement.CursorProperty, Cursors.Hand));
            noBtn.Style = BrandStyle;
        }

        /// <summary>
        /// Copies the embedded resource into memory, decodes it and freezes the result.
        /// GetManifestResourceStream returns null for an unknown name, and CopyTo then throws.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            // CopyTo leaves the stream positioned at its end; rewinding lets the decoder read from
            // the first byte.
            ms.Position = 0;

            BitmapImage bImage = new BitmapImage();
            bImage.BeginInit();
            bImage.StreamSource = ms;
            bImage.CacheOption = BitmapCacheOption.Default;
            bImage.EndInit();
            bImage.Freeze();

            return bImage;
        }

        /// <summary>
        /// Any exception from the dialog is caught here and written to the event log, so it never
        /// reaches the caller.
        /// </summary>
        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception e)
            {
                // The source is the title text before the first hyphen and the log name is the
                // text after it. For "Tool - Clear session results" that gives "Tool " and " Clear
                // session results".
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
        /// Stays Cancel unless Yes or No is clicked, so closing the window any other way reports
        /// Cancel.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;

        public ActionDlg rActionCode
        {
            get { return _rActionCode; }
            set { _rActionCode = value; }
        }


        private void yesBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Yes;
            Close();
        }

        private void noBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.No;
            Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so converter already exists when the
        /// constructor calls BrandComponents.
        /// </summary>
        BrushConverter converter = new BrushConverter();
        CommonHex commonHEX = new CommonHex();

        private void yesBorder_MouseEnter(object sender, MouseEventArgs e)
        {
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
            noBorder.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
            noBtn.Background = (Brush)converter.ConvertFromString(m_brandedHLColor);
        }

        private void noBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            noBorder.Background = (Brush)converter.ConvertFromString(m_brandedColor);
            noBtn.Background = (Brush)converter.ConvertFromString(m_brandedColor);
        }
    }

    /// <summary>
    /// Holds the normal, highlight and disabled button colours as hex strings for BrushConverter.
    /// Each dialog creates its own instance.
    /// </summary>
    class CommonHex
    {
        public string CommonBtnHex
        {
            get { return m_commonBtnHex; }
            set { m_commonBtnHex = value; }
        }

        public string CommonBtnHLHex
        {
            get { return m_commonBtnHighlightedHex; }
            set { m_commonBtnHighlightedHex = value; }
        }

        public string CommonBtnDisabled
        {
            get { return m_commonBtnDisabled; }
            set { m_commonBtnDisabled = value; }
        }

        private string m_commonBtnHex = "#7CC244";
        private string m_commonBtnHighlightedHex = "#8DDE4D";
        private string m_commonBtnDisabled = "#D8D8D8";

    }
}
