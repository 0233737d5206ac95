/*
 * Shows a modal software-update prompt with an upgrade button and a close button, and reports the
 * choice through rActionCode. The caller builds it from a parameters array, calls ShowDlg, which
 * blocks until a button handler sets the code and closes the window, then reads rActionCode.
 * Unlike the other dialogs it takes no owner handle and sets its colors directly in the
 * constructor. Exceptions raised while it runs are written to the event log.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for UpdaterForm.xaml
    /// </summary>
    public partial class UpdaterForm : Window
    {
        private Assembly _thisAssembly;
        private String m_runningDir;
        /// <summary>
        /// Reads Cancel unless upgrade was clicked.
        /// </summary>
        public ActionDlg rActionCode { get { return _rActionCode; } set { _rActionCode = value; } }
        //used to pick picture from resource
        private System.Windows.Media.Imaging.BitmapImage LoadAssemblyImage(string img)
        {
            // Copies the manifest resource into a rewound MemoryStream and decodes it into a
            // frozen BitmapImage; a missing name throws at CopyTo.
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
        BrushConverter converter = new BrushConverter();
        CommonHex commonHEX = new CommonHex();
        List<System.Windows.Controls.Border> correctAnswersList = new List<System.Windows.Controls.Border>();
        //using this enum - for all returns;
        private ActionDlg _rActionCode = ActionDlg.Cancel;

        /// <summary>
        /// parameters needs at least six entries; indices 0, 1, 2 and 5 are read, index 1 coloring
        /// the title bar and index 5 the title text. A bad color string throws here, outside
        /// ShowDlg's logging.
        /// </summary>
        public UpdaterForm(ref String[] parameters)
        {
            InitializeComponent();
            _thisAssembly = GetType().Assembly;
            //THEN START PROCESSING
            //colors
            BorderTitle.Background = (Brush)converter.ConvertFromString(parameters[1]);
            Title = parameters[2] + @" - Software update";
            titleLabel.Foreground = (Brush)converter.ConvertFromString(parameters[5]);
            //img n icon
            m_runningDir = parameters[0];
            // Only the emptiness of this value matters; both images come from embedded resources.
            if (m_runningDir != "")
            {
               
                LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
                CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");
            }
        }

        public void ShowDlg()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception e)
            {
                // Title ends in " - Software update", so the part before '-' is the source and
                // the part after it the log.
                string[] titleBits = this.Title.Split('-');
                // For a prefix "Vote" the source is "Vote " and the log " Software update"; a '-'
                // inside the prefix would cut the source short and make the log name a piece of
                // the prefix.
                string sSource = titleBits[0];
                string sLog = titleBits[1];

                try
                {
                    if (!EventLog.SourceExists(sSource))
                        EventLog.CreateEventSource(sSource, sLog);
                    // Any exception from these calls other than SecurityException leaves ShowDlg.
                    EventLog.WriteEntry(sSource, e.ToString(), EventLogEntryType.Error, 234);
                }
                catch (System.Security.SecurityException)
                {
                    // A new source needs administrator rights; without them nothing is logged.
                }
            }
        }

        //allow form to move
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {

            base.OnMouseLeftButtonDown(e);

            // Lets a left-button press not handled by a child control drag the window.
            DragMove();
        }

        private void upgradeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Upgrade is the only path that reports OK.
            _rActionCode = ActionDlg.OK;
            this.Close();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            _rActionCode = ActionDlg.Cancel;
            this.Close();
        }

        private void upgradeBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover uses the shared highlight color from CommonHex, and leave restores the shared
            // normal color.
            upgradeBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
            upgradeBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHLHex);
        }

        private void upgradeBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            upgradeBorder.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
            upgradeBtn.Background = (Brush)converter.ConvertFromString(commonHEX.CommonBtnHex);
        }

            
    }
}
