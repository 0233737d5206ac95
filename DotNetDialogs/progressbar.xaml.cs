/*
 * Shows a modeless progress window whose bar runs from 0 to 100. The caller opens it with ShowDlg
 * and updates it through SetProgress. StopProgress closes it.
 */
namespace DotNetDialogs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;


    using System.Windows.Threading;

    using System.Windows.Resources;

    /// <summary>
    /// Interaction logic for ProgressBar.xaml
    /// </summary>
    public partial class ProgressBar : Window
    {
        //------------------------------------------------------
        //
        //  Constructors
        //
        //------------------------------------------------------
        #region Constructors
        public ProgressBar(string runningdir)
        {
            // Required to initialize variables
            InitializeComponent();

            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
        }
        #endregion

        public void ShowDlg()
        {
            // Show returns at once, so the caller keeps running and drives the bar itself.
            this.Show();
        }

        public void SetProgress(int iProgress)
        {
            // The value is on a 0–100 scale. Like any WPF control, the bar must be updated on the
            // thread that created the window.
            this.progressBar1.Value = iProgress;
            this.progressBar1.InvalidateVisual();
        }

        public void StopProgress()
        {
            this.Close();
        }
    }
}
