/*
 * Shows a modal notice about a software update in one of two variants, chosen by parameters[4].
 * The recommended variant offers Yes and No plus a download hyperlink; the required variant offers
 * only OK. The constructor reads the string array, sets the host window as owner, applies brand
 * colours and picks which buttons are visible. ShowDlg then fills the message and blocks in
 * ShowDialog until a button or key handler stores a code in rActionCode and closes the window.
 * Exceptions during showing are written to the Windows event log, with the source and log names
 * taken from the window title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using Microsoft.Win32;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for VersionUpdateBox.xaml
    /// </summary>
    public partial class VersionUpdateBox : System.Windows.Window
    {
        #region Fields
        /// <summary>
        /// Used by LoadAssemblyImage to read the embedded logo resource.
        /// </summary>
        private System.Reflection.Assembly _thisAssembly;
        /// <summary>
        /// Brand colour strings parsed by BrushConverter each time they are used. m_brandedColor is
        /// the normal colour and m_brandedHLColor the hover colour.
        /// </summary>
        private string   m_brandedColor;
        private string   m_brandedHLColor;
        private string   m_FontColor;
        /// <summary>
        /// Only tested against the empty string, which decides whether the logo is loaded.
        /// </summary>
        private string   m_runningDir;
        /// <summary>
        /// Set in the constructor. It selects the visible buttons, the hyperlink and the key
        /// mapping.
        /// </summary>
        private bool     m_IsRecommendedUpdate;

        /// <summary>
        /// One style shared by the no and ok buttons. It carries the brand background and the hand
        /// cursor.
        /// </summary>
        Style BrandStyle = new System.Windows.Style { TargetType = typeof(System.Windows.Controls.Button) };
        /// <summary>
        /// Replaces the default button chrome with a bare Border whose background is bound to the
        /// button's Background. This lets the hover handlers recolour the button by setting
        /// Background alone.
        /// </summary>
        string BrandTemplate = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType=\"Button\"><Border Background=\"{TemplateBinding Background}\"><ContentPresenter HorizontalAlignment = \"Center\" VerticalAlignment=\"Center\"/></Border></ControlTemplate>";

        private string[] stringSeparators = new string[] { "." };
        BrushConverter converter = new BrushConverter();

        /// <summary>
        /// Supplies the yes button's hover and normal colours, which are not the brand colours.
        /// </summary>
        private CommonHex commonHEX = new CommonHex();
        #endregion

        #region Properties
        /// <summary>
        /// Defaults to Cancel, so closing the window without any button or key handler leaves
        /// Cancel as the result.
        /// </summary>
        private ActionDlg _rActionCode = ActionDlg.Cancel;
        public ActionDlg rActionCode
        {
            get
            {
                return this._rActionCode;
            }
            set
            {
                this._rActionCode = value;
            }
        }
        #endregion

        #region Constants and Enums
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Expects at least five entries: [0] running directory, [1] brand colour, [2] title
        /// prefix, [3] hover colour, [4] "True"/"False" for the recommended variant. A shorter
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public VersionUpdateBox(ref string[] parameters, IntPtr PPHandle)
        {
            this.InitializeComponent();
            if (PPHandle != IntPtr.Zero)
            {
                // set the owner of the creating Dialog
                WindowInteropHelper wih = new WindowInteropHelper(this);
                // Making the host window the owner keeps this dialog above it.
                wih.Owner = PPHandle;
            }

            // get the current assembly reference
            _thisAssembly = this.GetType().Assembly;

            // this sets our brand color so our dialog has the correct colors
            this.m_brandedColor = parameters[1];
            this.m_brandedHLColor = parameters[3];

            // required or recommended update
            this.m_IsRecommendedUpdate = Convert.ToBoolean(parameters[4]);
            // Convert.ToBoolean accepts "True" or "False" in any case, throws FormatException on
            // other text and returns false for null. The flag must be set before BrandComponents
            // runs, because that method reads it.
            string bodytitle = " - Required update";
            if (m_IsRecommendedUpdate)
                bodytitle = " - Recommended update";
            
            // brand them components
            this.BrandComponents();

            // set the title
            this.Title = parameters[2] + bodytitle;

            // other parameters
            //  0   m_speedup
            this.m_runningDir    = parameters[0];

            // see if the m_runningDir is not "" then the path is valid and so there must be a logo
            if (m_runningDir != "")
                this.LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
        }

        /// <summary>
        /// Builds the shared style, colours the title bar, no and ok buttons with the brand colour,
        /// then shows either Yes/No or OK depending on the variant.
        /// </summary>
        private void BrandComponents()
        {
            // set up our button Style, which we use for the no and ok button
            this.BrandStyle.Setters.Add(new Setter(System.Windows.Controls.Control.BackgroundProperty, (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor)));
            this.BrandStyle.Setters.Add(new Setter(System.Windows.FrameworkElement.CursorProperty, System.Windows.Input.Cursors.Hand));

            // build the branded color
            this.BorderTitle.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);

            // the no button
            this.noBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
            // Each button gets its own template parsed from the same string, rather than sharing
            // one template instance.
            this.noBtn.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(this.BrandTemplate);
            this.noBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
            this.noBtn.Style = this.BrandStyle;

            this.okBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
            this.okBtn.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(this.BrandTemplate);
            this.okBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
            this.okBtn.Style = this.BrandStyle;

            // Hidden rather than Collapsed, so the invisible buttons still take up their layout
            // space.
            if (this.m_IsRecommendedUpdate)
            {
                this.titleLabel.Content = "Recommended update";
                // make buttons visible
                this.noBorder.Visibility = Visibility.Visible;
                this.noBtn.Visibility = Visibility.Visible;
                this.yesBorder.Visibility = Visibility.Visible;
                this.yesBtn.Visibility = Visibility.Visible;
                this.okBorder.Visibility = Visibility.Hidden;
                this.okBtn.Visibility = Visibility.Hidden;
            }
            else
            {
                this.titleLabel.Content = "Required update";
                this.noBorder.Visibility = Visibility.Hidden;
                this.noBtn.Visibility = Visibility.Hidden;
                this.yesBorder.Visibility = Visibility.Hidden;
                this.yesBtn.Visibility = Visibility.Hidden;
                this.okBorder.Visibility = Visibility.Visible;
                this.okBtn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Copies the manifest resource into a memory stream and decodes it into a frozen
        /// BitmapImage. If the resource name is not found, GetManifestResourceStream returns null
        /// and CopyTo throws.
        /// </summary>
        private BitmapImage LoadAssemblyImage(string img)
        {
            Stream ms = new MemoryStream();
            Stream ss = _thisAssembly.GetManifestResourceStream(img);
            ss.CopyTo(ms);
            // CopyTo leaves the stream at its end. Without this rewind the image decoder would
            // read nothing.
            ms.Position = 0;

            BitmapImage logoImage = new BitmapImage();
            logoImage.BeginInit();
            logoImage.StreamSource = ms;
            logoImage.CacheOption = BitmapCacheOption.Default;
            logoImage.EndInit();
            // Freezing makes the bitmap read-only and usable from any thread.
            logoImage.Freeze();
            return logoImage;
        }
        #endregion

        #region Public/Internal Methods
        public void ShowDlg(ref string[] msg)
        {
            try
            {
                // Removes the phrase "our website." from msg[0]. In the recommended variant a
                // "here" hyperlink is then appended to the text.
                this.msgTextBlock.Text = msg[0].Replace("our website.", "");
                if( this.m_IsRecommendedUpdate ) {
                    Hyperlink link = new Hyperlink(new Run("here"));
                    link.NavigateUri = new Uri("http://update.example/setup.exe");
                    link.RequestNavigate += new RequestNavigateEventHandler(LinkOnRequestNavigate);
                    this.msgTextBlock.Inlines.Add(link);
                }
                // Blocks until a click or key handler calls Close.
                this.ShowDialog();
            }
            catch (Exception ex)
            {
                // For a title such as "App - Required update", source becomes "App " and log
                // becomes " Required update", trailing and leading spaces included.
                string[] titleBits = this.Title.Split('-');
                string source = titleBits[0];
                string log = titleBits[1];
                string eMessage = ex.ToString();

                try
                {
                    // Creating an event source needs administrator rights. The SecurityException
                    // handler below covers the case where those rights are missing.
                    if (!EventLog.SourceExists(source))
                        EventLog.CreateEventSource(source, log);
                    EventLog.WriteEntry(source, eMessage, EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }
        #endregion

        #region Event handlers
        void LinkOnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's address to the shell, which opens it with the system's default
            // handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void yesBtn_Click(object sender, RoutedEventArgs e)
        {
            this._rActionCode = ActionDlg.Yes;
            this.Close();
        }

        private void noBtn_Click(object sender, RoutedEventArgs e)
        {
            this._rActionCode = ActionDlg.No;
            this.Close();
        }

        /// <summary>
        /// Lets the user drag the window by pressing the left button anywhere that does not handle
        /// the click itself.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            this.DragMove();
        }


        /// <summary>
        /// In the recommended variant Return maps to Yes and Escape to No. In the required
        /// variant, whose only button is OK, both close with OK.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // The return keeps a Return press in the required variant from also reaching
            // yesBtn_Click, which would overwrite OK with Yes.
            if (!this.m_IsRecommendedUpdate && (e.Key == Key.Return || e.Key == Key.Escape))
            {
                this.OKBtn_Click(sender, e);
                return;
            }

            if (e.Key == Key.Return)
            {
                this.yesBtn_Click(sender, e);
            }

            if (e.Key == Key.Escape)
            {
                this.noBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// The yes button hovers in the shared CommonHex colours, while the no and ok buttons below
        /// use the brand hover colour.
        /// </summary>
        private void yesBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.yesBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.commonHEX.CommonBtnHLHex);
            this.yesBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.commonHEX.CommonBtnHLHex);
        }

        private void yesBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.yesBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.commonHEX.CommonBtnHex);
            this.yesBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.commonHEX.CommonBtnHex);
        }

        private void noBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.noBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedHLColor);
            this.noBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedHLColor);
        }

        private void noBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.noBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
            this.noBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
        }

        private void okBorder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.okBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedHLColor);
            this.okBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedHLColor);
        }

        private void okBorder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.okBorder.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
            this.okBtn.Background = (SolidColorBrush)this.converter.ConvertFromString(this.m_brandedColor);
        }

		private void OKBtn_Click(object sender, RoutedEventArgs e)
		{
            // OK is the only result the required variant can produce, apart from Cancel when the
            // window is closed by other means.
            this._rActionCode = ActionDlg.OK;
            this.Close();
		}
        #endregion
    }
}
