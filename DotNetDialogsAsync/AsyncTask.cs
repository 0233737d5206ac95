using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DotNetDialogsAsync
{
    public enum ActionDlg
    {
        ProgressBar,
        UpdaterProgressBar
    };

    /// <summary>
    /// COM identity of this class; keep it stable so registered clients still find it.
    /// </summary>
    [Guid("E986B79C-8257-4171-927D-E58DAD3E7C1B")]
    public class AsyncTask : IAsyncTask
    {
        private ProgressBar pProgressBar;//Async progress bar
        private UpdaterProgressBar pUpdaterProgressBar;//Async Updater progress bar

        /// <summary>
        /// Init selected Dialog
        /// </summary>
        /// <param name="uForm">Form to init</param>
        /// <param name="parameters">Parameters for initialice an async taks (Title, BackColor)</param>
        public void InitDlg(int uForm, ref String[] parameters)
        {
            // 0 builds a ProgressBar and 1 an UpdaterProgressBar; other values do nothing. Each
            // call builds a new window and starts another listener thread.
            switch (uForm)
            {
                case (int)ActionDlg.ProgressBar:
                    {
                        pProgressBar = new ProgressBar(ref parameters);
                    } break;

                case (int)ActionDlg.UpdaterProgressBar:
                    {
                        pUpdaterProgressBar = new UpdaterProgressBar(ref parameters);
                    } break;
            }
        }

        /// <summary>
        /// Display in front with other message different to the previous
        /// </summary>
        /// <param name="msg">New message to display</param>
        public void ShowProgressBar(string msg)
        {
            // Does nothing unless InitDlg built this dialog; otherwise blocks until the window
            // closes.
            if (pProgressBar != null)
                pProgressBar.ShowDlg(msg);
        }

        /// <summary>
        /// Display en front for run an updater and other message different to the previous
        /// </summary>
        /// <param name="msg">New message to display</param>
        public void ShowUpdaterProgressBar(string msg)
        {
            if (pUpdaterProgressBar != null)
                pUpdaterProgressBar.ShowDlg(msg);
        }

        /// <summary>
        /// Stop ProgressBar
        /// </summary>
        public void StopProgressBar()
        {
            // Stop, UpdateMsg and SetProgressBar reach only the ProgressBar, never the updater
            // window.
            if (pProgressBar != null)
                pProgressBar.StopProgress();
        }

        /// <summary>
        /// Update Progress bar message
        /// </summary>
        /// <param name="msg">New message</param>
        public void UpdateMsg(ref String[] msg)
        {
            // Only msg[1] is used, so the array needs at least two entries.
            if (pProgressBar != null)
                pProgressBar.UpdateMsg(msg[1]);
        }

        /// <summary>
        /// Sets the progress bar to 50%
        /// </summary>
        public void SetProgressBar()
        {
            // SetProgress hands the change to the window's UI thread, so while ShowProgressBar
            // blocks, another thread may call this.
            if (pProgressBar != null)
                pProgressBar.SetProgress(50);
        }
    }
}
