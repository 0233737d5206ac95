/*
 * Declares the dialog calls that AsyncTask implements; InitDlg must build a dialog first, or the
 * other calls do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DotNetDialogsAsync
{
    [Guid("4FD47525-B95E-438A-B851-583C6CD97FFB")]
    public interface IAsyncTask
    {
        [MTAThread]
        void InitDlg(int uForm, ref String[] parameters);

        [MTAThread]
        void ShowProgressBar(string msg);

        [MTAThread]
        void ShowUpdaterProgressBar(string msg);

        [MTAThread]
        void StopProgressBar();
        
        /// <summary>
        /// Takes no value, since AsyncTask always sets the bar to 50.
        /// </summary>
        [MTAThread]
        void SetProgressBar();
        
        [MTAThread]
        void UpdateMsg(ref String[] msg);
    }
}
