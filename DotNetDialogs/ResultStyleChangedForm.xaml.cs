/*
 * Shows a modal WPF prompt asking whether a changed result-graph style (a bar or a text) applies
 * to only this item or to a wider scope, and reports the choice through rActionCode. The
 * constructor reads a parameters array (header color at [1], title prefix at [2], kind at [3]) and
 * an optional native owner handle, then picks labels and embedded icons by the kind. Choose_click
 * maps the clicked button's Name to an ActionDlg value and closes the window, so a caller reads
 * rActionCode after ShowDlg returns. The remaining mouse handlers only restyle borders and buttons
 * on hover. An exception thrown by ShowDialog is caught and written to the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;
using System.Windows.Interop;

namespace DotNetDialogs
{
    public partial class ResultStyleChangedForm : Window
    {
        private Assembly _thisAssembly;
        /// <summary>
        /// Stays Cancel unless one of the three choice buttons is clicked, so closing the window
        /// any other way reports Cancel.
        /// </summary>
        public ActionDlg rActionCode
        {
            get => _rActionCode;
            set => _rActionCode = value;
        }

        /// <summary>
        /// Shared converter for the color string from parameters[1] and for the fixed hex colors in
        /// the hover handlers.
        /// </summary>
        private BrushConverter converter = new System.Windows.Media.BrushConverter();
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        /// <summary>
        /// Supplies the normal and highlighted button color strings used by the *Brdr hover
        /// handlers.
        /// </summary>
        private CommonHex commonHEX = new CommonHex();

        /// <summary>
        /// parameters needs at least four elements, because indexes 1, 2 and 3 are read; a shorter
        /// array throws IndexOutOfRangeException here.
        /// </summary>
        public ResultStyleChangedForm(ref string[] parameters, IntPtr PPHandle)
        {
            InitializeComponent();

            // A zero handle means no native owner. Otherwise the native window becomes the owner,
            // so this dialog stays above that window and minimizes with it.
            if (PPHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = PPHandle;
            }

            // Must be set before the first LoadAssemblyImage call below, which reads embedded
            // resources from this assembly.
            _thisAssembly = GetType().Assembly;

            // The ' - ' separator matters: ShowDlg splits Title on '-' to get the event-log source
            // and log name.
            Title = parameters[2] + " - Style changed";

            // parameters[1] may be any string BrushConverter accepts, such as a color name or a
            // #RRGGBB value; a string it cannot parse throws, and the dialog is never built.
            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);
            LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");



            //dialoog titel en icons aanpassen naar onderstaande strings
            if (parameters[3].Contains("bar"))
            {
                // Contains is case-sensitive and ordinal, and 'bar' is tested first, so a kind
                // such as 'textbar' takes this branch. A kind matching neither word leaves the
                // texts and images as the XAML defines them.
                headerLabel.Content = "Result graph bar changed";
                subheaderLabel.Content = "You have changed the bar in this result graph. Apply this change to:";
                onlythisImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-bar-only.png");
                allinthisImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-bars-on-slides.png");
                allImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-bars-all-presentation.png");
                onlyLbl.Content = "Only this bar";
                allinthisLbl.Content = "All bars";
                allLbl.Content = "All bars";
            }

            else if (parameters[3].Contains("text"))
            {
                headerLabel.Content = "Result graph text changed";
                subheaderLabel.Content = "You have changed the text in this result graph. Apply this change to:";
                onlythisImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-text-only.png");
                allinthisImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-text-on-slide.png");
                allImg.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.icon-text-all-presentation.png");
                onlyLbl.Content = "Only this text";
                allinthisLbl.Content = "All texts";
                allLbl.Content = "All texts";
            }
        }

        /// <summary>
        /// Blocks until the window closes. If ShowDialog throws, Title is split on '-' into an
        /// event-log source and a log name, with spaces kept: a prefix 'App' gives source 'App '
        /// and log ' Style changed'. A prefix that itself contains '-', such as 'My-App', gives
        /// source 'My' and log 'App ' instead.
        /// </summary>
        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception error)
            {
                string[] title = Title.Split('-');
                string sSource = title[0];
                string sLog = title[1];
                string sEvent = error.ToString();

                try
                {
                    // Only SecurityException is absorbed below; any other exception thrown by
                    // these logging calls leaves ShowDlg.
                    if (!System.Diagnostics.EventLog.SourceExists(sSource))
                    {
                        System.Diagnostics.EventLog.CreateEventSource(sSource, sLog);
                    }
                    System.Diagnostics.EventLog.WriteEntry(sSource, sEvent,
                                  System.Diagnostics.EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }


        /// <summary>
        /// Copies the embedded resource named by img (the full manifest name, including namespace
        /// and folder) into memory, then rewinds the stream so the decoder reads the image from its
        /// first byte. A name matching no resource makes GetManifestResourceStream return null, so
        /// CopyTo throws NullReferenceException. Freeze makes the bitmap read-only, which lets it
        /// be shared across threads.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage LoadAssemblyImage(string img)
        {
            var resourceStream = new MemoryStream();
            _thisAssembly.GetManifestResourceStream(img).CopyTo(resourceStream);
            resourceStream.Position = 0;

            System.Windows.Media.Imaging.BitmapImage BI = new System.Windows.Media.Imaging.BitmapImage();

            BI.BeginInit();
            BI.StreamSource = resourceStream;
            BI.CacheOption = BitmapCacheOption.Default;
            BI.EndInit();
            BI.Freeze();

            return BI;
        }

        /// <summary>
        /// Lets the user drag the window by pressing the left button on any area whose child
        /// control does not handle the click. DragMove must run while that button is down, and this
        /// handler guarantees that.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        private void onlyThisBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void AllInThisBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Resets all three option borders and their effect colors to the same idle color at once,
        /// whichever border the pointer actually left.
        /// </summary>
        private void MouseLeave_Click(object sender, RoutedEventArgs e)
        {
            onlyThisBorder.Background = (Brush)converter.ConvertFromString("#F7F7F8");
            onlyThisBorderEffect.Color = (Color)ColorConverter.ConvertFromString("#F7F7F8");
            AllInThisborder.Background = (Brush)converter.ConvertFromString("#F7F7F8");
            AllInThisBorderEffect.Color = (Color)ColorConverter.ConvertFromString("#F7F7F8");
            AllBorder.Background = (Brush)converter.ConvertFromString("#F7F7F8");
            AllBorderEffect.Color = (Color)ColorConverter.ConvertFromString("#F7F7F8");
        }

        /// <summary>
        /// Maps the clicked button's Name to a result, so these strings must match the x:Name
        /// values in the XAML. A sender with any other Name leaves the result unchanged but still
        /// closes the window. A sender that is not a Button throws InvalidCastException.
        /// </summary>
        private void Choose_click(Object sender, RoutedEventArgs e)
        {
            Button BTN = (Button)sender;
            if(BTN.Name == "onlyThisBtn")
            {
                _rActionCode = ActionDlg.OnlyThis;

            }
            else if(BTN.Name == "AllInThisBtn")
            {
                _rActionCode = ActionDlg.AllInThis;
            }
            else if (BTN.Name == "AllBtn")
            {
                _rActionCode = ActionDlg.All;
            }

            Close();
        }
        /// <summary>
        /// Highlights only the border whose Name matches sender, using a white background and a
        /// darker effect color; MouseLeave_Click undoes this for all three borders. sender must be
        /// a Border, or the cast throws.
        /// </summary>
        private void MouseEnter_Click(object sender, RoutedEventArgs e)
        {
            Border BRD = (Border)sender;

            if (BRD.Name == "AllBorder")
            {
                AllBorder.Background = (Brush)converter.ConvertFromString("#FFFFFF");
                AllBorderEffect.Color = (Color)ColorConverter.ConvertFromString("#666666");
            }
            else if (BRD.Name == "AllInThisborder")
            {
                AllInThisborder.Background = (Brush)converter.ConvertFromString("#FFFFFF");
                AllInThisBorderEffect.Color = (Color)ColorConverter.ConvertFromString("#666666");
            }
            else if (BRD.Name == "onlyThisBorder")
            {
                onlyThisBorder.Background = (Brush)converter.ConvertFromString("#FFFFFF");
                onlyThisBorderEffect.Color = (Color)ColorConverter.ConvertFromString("#666666");
            }

        }

     
        /// <summary>
        /// Border and button get the same color together so they look like one control.
        /// CommonBtnHLHex is the hover color, and CommonBtnHex is the idle color that the leave
        /// handler restores.
        /// </summary>
        private void onlyThisBrdr_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            onlyThisBrdr.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            onlyThisBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void onlyThisBrdr_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            onlyThisBrdr.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            onlyThisBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        private void AllInThisBrdr_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            AllInThisBrdr.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            AllInThisBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void AllInThisBrdr_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            AllInThisBrdr.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            AllInThisBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

        private void AllBrdr_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            AllBrdr.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            AllBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        /// <summary>
        /// Each leave handler must restore exactly the two elements its matching enter handler
        /// changed, or a highlight stays behind after the pointer moves away.
        /// </summary>
        private void AllBrdr_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            AllBrdr.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            AllBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }
    }
}
