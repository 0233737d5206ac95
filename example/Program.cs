using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DotNetDialogs;
using DotNetDialogsAsync;

namespace Example
{
    /// <summary>
    /// Does what the COM host does: creates each library's COM class, inits a dialog, shows it and
    /// prints what it hands back.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // As AddMessageForm reads them: running dir, brand colour, product name, highlight
            // colour, title text colour.
            string[] parameters = { AppDomain.CurrentDomain.BaseDirectory, "#0172AC", "Example", "#0190D8", "#FFFFFF" };
            ISessionWizard wizard = new SessionWizard();
            wizard.InitDlg((int)DotNetDialogs.ActionDlg.AddMessageForm, ref parameters);
            string[] answers = { "", "" };
            int code = wizard.ShowAddMessageDlg(ref answers, false);
            Console.WriteLine("AddMessageForm: {0}, question \"{1}\", correct answers \"{2}\"",
                (DotNetDialogs.ActionDlg)code, answers[0], answers[1]);

            // As the async ProgressBar reads them: running dir, title bar colour, title prefix.
            string[] progress = { AppDomain.CurrentDomain.BaseDirectory, "#0172AC", "Example" };
            IAsyncTask task = new AsyncTask();
            task.InitDlg((int)DotNetDialogsAsync.ActionDlg.ProgressBar, ref progress);
            int port = Convert.ToInt32(DotNetDialogsAsync.Properties.Resources.DEFAULT_PORT);
            new Thread(() =>
            {
                Thread.Sleep(1000);
                Send(port, "Copying files,40");
                Thread.Sleep(2000);
                Send(port, "stop");
            }).Start();
            task.ShowProgressBar("Working");
            Console.WriteLine("ProgressBar closed");
        }

        /// <summary>
        /// Sends one message to the progress window's loopback listener and waits for its echo,
        /// or for the connection to close after "stop".
        /// </summary>
        static void Send(int port, string message)
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.ASCII.GetBytes(message);
                stream.Write(bytes, 0, bytes.Length);
                stream.Read(new byte[512], 0, 512);
            }
        }
    }
}
