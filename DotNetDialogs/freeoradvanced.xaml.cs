/*
 * Shows a modal window offering a free session or an upgrade, branded with caller-supplied colours
 * and optionally owned by a native window handle. The constructor stores the colours and upgrade
 * link from the parameters array, applies the branding and loads the images. ShowDlg fills in the
 * comparison from the caller's benefits text, marks each feature row with an enable or disable
 * icon, and blocks until the window closes. rActionCode gives the caller the outcome: FreeSession
 * from the free button, Cancel for the close button or any other way of closing. The upgrade
 * button opens the link and leaves the dialog open. Exceptions in ShowDlg are written to the
 * Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DotNetDialogs
{
    public partial class FreeOrAdvanced : Window
    {
        /// <summary>
        /// Stays Cancel unless freeBtn closed the window.
        /// </summary>
        public ActionDlg rActionCode
        {
            set { _rActionCode = value; }
            get { return _rActionCode; }
        }
        Assembly _thisAssembly;
        /// <summary>
        /// Built once per window and applied to freeBtn in BrandComponents, which adds setters for
        /// the brand background and a hand cursor.
        /// </summary>
        Style BrandStyle = new Style() { TargetType = typeof(Button) };
        /// <summary>
        /// XAML for a template that draws only a Border bound to the button's Background, with
        /// centred content, so the brand colour replaces the default button chrome and its built-in
        /// hover look.
        /// </summary>
        string BrandTemplate = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=\"Button\"><Border Background=\"{TemplateBinding Background}\"><ContentPresenter HorizontalAlignment = \"Center\" VerticalAlignment=\"Center\"/></Border></ControlTemplate>";
        private BrushConverter converter = new System.Windows.Media.BrushConverter();
        private CommonHex commonHEX = new CommonHex();
        /// <summary>
        /// Brush strings from parameters[1] and [3]: the first is the resting colour, the second is
        /// shown while the mouse is over the free button.
        /// </summary>
        private string m_brandedColor;
        private string m_brandedHLColor;
        private string m_runningDir;
        /// <summary>
        /// Comes from parameters[5], so the array needs at least six entries; [4] is not read here.
        /// </summary>
        private string m_upgradeLink;

        private ActionDlg _rActionCode = ActionDlg.Cancel;

        public FreeOrAdvanced(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            // A zero handle leaves the window unowned; otherwise the native window becomes its
            // owner.
            if (PPHandle != IntPtr.Zero)
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = PPHandle;
            }
            _thisAssembly = this.GetType().Assembly;
            // These fields must be set before BrandComponents runs, because it converts
            // m_brandedColor; a string that BrushConverter cannot parse makes the constructor
            // throw.
            m_brandedColor = parameters[1];
            m_brandedHLColor = parameters[3];
            m_upgradeLink = parameters[5];
            BrandComponents();
            this.Title = parameters[2] + " - Session options";
            // Get application directory
            m_runningDir = parameters[0];

            if (m_runningDir != "")
            {
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
                premiumImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-premium.png");
            }
            // The label takes the product name from the assembly's resources, not from
            // parameters[2].
            enjoyLbl.Content = "Enjoy all of " + DotNetDialogs.Properties.Resources.PRODUCT_NAME;
        }

        /// <summary>
        /// Paints the title bar and the free button area in the brand colour. The parsed template
        /// is applied first, then the style. The Background set directly on freeBtn is a local
        /// value and outranks the style's setter, and the hover handlers later overwrite that local
        /// value.
        /// </summary>
        private void BrandComponents()
        {
            BorderTitle.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            freeBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            freeBtn.Template = (ControlTemplate)XamlReader.Parse(BrandTemplate);
            freeBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            BrandStyle.Setters.Add(new Setter(Button.BackgroundProperty, (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor)));
            BrandStyle.Setters.Add(new Setter(Button.CursorProperty, System.Windows.Input.Cursors.Hand));
            freeBtn.Style = BrandStyle;
        }

        /// <summary>
        /// Copies the embedded resource into a MemoryStream rewound to 0, then decodes and freezes
        /// it. An unknown resource name makes GetManifestResourceStream return null, and CopyTo
        /// then throws.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            BitmapImage _imgSource;
            MemoryStream ms = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;
            _imgSource = new BitmapImage();
            _imgSource.BeginInit();
            _imgSource.StreamSource = ms;
            _imgSource.CacheOption = BitmapCacheOption.Default;
            _imgSource.EndInit();
            _imgSource.Freeze();
            return _imgSource;
        }

        /// <summary>
        /// benefits[0] holds the free-tier lines and benefits[1] the upgrade lines, separated by
        /// '\n'. With fewer than two entries the code throws inside the try, so the window is never
        /// shown and the error is only logged.
        /// </summary>
        public void ShowDlg(ref string[] benefits)
        {
            RegexOptions options = RegexOptions.None;
            Regex regex = new Regex("[ ]{2,}", options);
            try
            {
                string[] freeBenefits = benefits[0].Split('\n');
                for (int x = 0; x < freeBenefits.Length; x++)
                {
                    // Collapses each run of whitespace to one space, so "  10 MB\t+ " becomes " 10
                    // MB + ".
                    freeBenefits[x] = Regex.Replace(freeBenefits[x], @"\s+", " ");
                }
                // Only the first free line reaches the UI, with every '+' removed; the other free
                // rows get fixed enable or disable icons.
                sizeFreeLbl.Content = freeBenefits[0].Replace("+", "");
                sizeFreeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                designFreeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.disable.png");
                codeFreeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.disable.png");
                accessFreeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.disable.png");
                accessPreviousResultsImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.disable.png");

                string[] upgradeBenefits = benefits[1].Split('\n');
                for (int x = 0; x < upgradeBenefits.Length; x++)
                {
                    upgradeBenefits[x] = Regex.Replace(upgradeBenefits[x], @"\s+", " ");
                }
                // Every upgrade row gets the enable icon, whatever the upgrade text says.
                sizeUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                designUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                websiteUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                codeUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                accessUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                securityUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");
                extraUserUpgradeImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.enable.png");

                // Shown only after all images have loaded, so an exception during setup skips the
                // dialog entirely and rActionCode stays Cancel.
                this.ShowDialog();
            }
            catch (Exception e)
            {
           		// The title is "<product> - Session options": the part before the first '-' names
           		// the event source and the next part names the log. Event id 234 marks these
           		// entries.
           		string[] titleBits = this.Title.Split('-');
                string sSource = titleBits[0];
                string sLog = titleBits[1];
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

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }

        private void freeBtn_Click(object sender, RoutedEventArgs e)
        {
            // FreeSession is the only result besides Cancel that this dialog produces.
            _rActionCode = ActionDlg.FreeSession;
            this.Close();
        }

        private void upgradeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Passes the upgrade link to Process.Start and keeps the window open, so this button
            // leaves rActionCode unchanged.
            System.Diagnostics.Process.Start(m_upgradeLink); 
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets a left press on any part of the window that no child handles move the window.
            this.DragMove();
        }

        private void upgradeBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // The upgrade button and its border use the shared highlight colour while hovered, and
            // MouseLeave restores CommonBtnHex.
            upgradeBorder.Background = (System.Windows.Media.Brush) converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            upgradeBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void upgradeBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            upgradeBorder.Background = (System.Windows.Media.Brush) converter.ConvertFromString(commonHEX.CommonBtnHex);
            upgradeBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        private void freeBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // On hover the free button uses the caller's highlight colour, and MouseLeave restores
            // m_brandedColor; both strings are parsed again on every event.
            freeBorder.Background =(System.Windows.Media.Brush) converter.ConvertFromString(m_brandedHLColor);
            freeBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedHLColor);
        }

        private void freeBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            freeBorder.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
            freeBtn.Background = (System.Windows.Media.Brush)converter.ConvertFromString(m_brandedColor);
        }
    }
}
