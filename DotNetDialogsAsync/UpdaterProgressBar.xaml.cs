using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Reflection;
using System.Windows.Media;
using System.Threading;

namespace DotNetDialogsAsync
{
    /// <summary>
    /// Interaction logic for UpdaterProgressBar.xaml
    /// </summary>
    public partial class UpdaterProgressBar : Window
    {
        Assembly thisAssembly = null;
        private static Thread SocketThread;
        private static Thread UpdateProgressAsync;
        private TcpListener server;

        /// <summary>
        /// Same parameters as ProgressBar: at least three entries, with [0] checked only for
        /// emptiness, [1] the title colour and [2] the title prefix. The listener starts here,
        /// before ShowDlg.
        /// </summary>
        public UpdaterProgressBar(ref string[] parameters)
        {
            InitializeComponent();
            thisAssembly = this.GetType().Assembly; // Get assembly where MyResources are embedded
            m_TitleBackColor = parameters[1];
            this.Title = parameters[2] + " - Progress bar";
            // Colour names or hex strings such as "#FF336699"; an unparsable string throws before
            // the listener starts.
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_TitleBackColor);
            m_runningDir = parameters[0];
            if (m_runningDir != "")
            {
                this.LogoImage.Source = LoadAssemblyImage("DotNetDialogsAsync.res.logo.png");
                // Both images are skipped together when parameters[0] is empty.
                this.updateImg.Source = LoadAssemblyImage("DotNetDialogsAsync.res.update-icon.png");
            }
            SocketThread = new Thread(new ThreadStart(Listener));
            SocketThread.Start();
        }

        /// <summary>
        /// Render the image when it's embedded in another assembly.
        /// </summary>
        /// <param name="img">Image to be rendered.</param>
        /// <returns></returns>
        private BitmapImage LoadAssemblyImage(string img)
        {
            MemoryStream ms = new MemoryStream();
            // A wrong resource name makes GetManifestResourceStream return null and this line
            // throw.
            thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;

            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.StreamSource = ms;
            src.CacheOption = BitmapCacheOption.Default;
            src.EndInit();
            // Frozen so the image can be used from another thread.
            src.Freeze();
            return src;
        }

        /// <summary>
        /// Runs until aborted. It wraps from 99 back to 0 at one step every 250 ms, so one sweep
        /// takes 25 s.
        /// </summary>
        private void UpdateProgress()
        {
            for (; ; )
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (this.progressBar1.Value != 99)
                    {
                        return this.progressBar1.Value += 1;
                    }
                    else
                    {
                        return this.progressBar1.Value = 0;
                    }
                });
                System.Threading.Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Blocks until the window closes and must run on the thread that created it.
        /// </summary>
        public void ShowDlg(string msg)
        {
            this.msgLabel.Text = msg;
            this.progressBar1.Value = 0;

            UpdateProgressAsync = new Thread(new ThreadStart(UpdateProgress));
            UpdateProgressAsync.Start();
            try
            {
                this.ShowDialog();
            }
            catch (Exception)
            {
            }
            finally
            {
                Close();
                // However the window closed, its animation ends and its port is freed for the
                // next window.
                UpdateProgressAsync.Abort();
                if (server != null)
                    server.Stop();
            }
        }

        /// <summary>
        /// Marshalled to the UI thread, so any thread may call it.
        /// </summary>
        public void UpdateMsg(string msg)
        {
                    this.Dispatcher.Invoke(() =>
                    {
                        return this.msgLabel.Text = msg;
                    });
        }

        /// <summary>
        /// Sets the control directly, so only the UI thread may call this.
        /// </summary>
        public void SetProgress(int iProgress)
        {
            this.progressBar1.Value = iProgress;
            this.progressBar1.InvalidateVisual();
        }

        /// <summary>
        /// Invoke lets other threads close the window and end ShowDialog.
        /// </summary>
        public void StopProgress()
        {
            Action action = () =>
            {
                Close();
            };
            this.Dispatcher.Invoke(action);
        }

        /***** Private & Protected Members *****/
        private System.Windows.Media.BrushConverter converter =
                                                  new System.Windows.Media.BrushConverter();
        private string m_TitleBackColor;
        private string m_runningDir;

        /// <summary>
        /// No title bar, so a left press anywhere drags the window.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        /// <summary>
        /// One loopback client at a time. Each Read of up to 512 bytes is handled as one complete
        /// message.
        /// </summary>
        private void Listener()
        {
            try
            {
                // Fixed here, unlike ProgressBar. If both windows listen on the same port, the
                // second Start throws SocketException.
                int port = 15000;
                // Set the TcpListener on port 15000.
                IPAddress localAddr = IPAddress.Parse("127.0.0.1");
                server = new TcpListener(localAddr, port);
                server.Start();
                // Only a stop message ends the listening loop.
                bool listening = true;
                // Buffer for reading data
                Byte[] bytes = new Byte[512];
                String data = null;
                // Enter the listening loop
                while (listening)
                {
                    // Perform a blocking call to accept requests.
                    TcpClient client = server.AcceptTcpClient();
                    NetworkStream stream = client.GetStream();
                    int readbytes;
                    try
                    {
                        // Loop to receive all the data sent by the client.
                        while ((readbytes = stream.Read(bytes, 0, bytes.Length)) != 0)
                        {
                            data = System.Text.Encoding.ASCII.GetString(bytes, 0, readbytes);
                            //Stop install, abort thread ad close window
                            if (data.Contains("stop"))
                            {
                                // Any message containing "stop" lands here, checked before hide; the
                                // echo is skipped and the listener ends.
                                listening = false;
                                this.Dispatcher.Invoke(new Action(() => { UpdateProgressAsync?.Abort(); }));
                                this.Dispatcher.Invoke(new Action(() => { Close(); }));
                                break;
                            }
                            if (data.Contains("hide"))
                            {
                                // Hides without an echo; the listener keeps accepting further
                                // messages.
                                this.Dispatcher.Invoke(new Action(() => { UpdateProgressAsync?.Abort(); }));
                                this.Dispatcher.Invoke(new Action(() => { Hide(); }));
                                break;
                            }
                            else
                            {
       

                                //Split origin data into tokens
                                int cProgress;
                                // text[,progress], e.g. "Downloading,75" shows "Downloading" with the
                                // bar at least 75. A non-numeric second token counts as 0.
                                string[] msgTokens = data.Split(',');

                                //Only text
                                if (msgTokens.Length <= 1 || !Int32.TryParse(msgTokens[1], out cProgress))
                                    cProgress = 0;

                                this.Dispatcher.Invoke(() =>
                                {
                                    return this.msgLabel.Text = msgTokens[0];
                                });

                                // Forward only: a lower value, or text without one (0), leaves the bar
                                // where it is.
                                this.Dispatcher.Invoke(() =>
                                {
                                    return this.progressBar1.Value =
                                    (this.progressBar1.Value < cProgress) ? cProgress : progressBar1.Value;
                                });
                            }
                            // Send back a response.
                            Byte[] msg = System.Text.Encoding.ASCII.GetBytes(data);
                            // Echoes the received text back as the acknowledgement.
                            stream.Write(msg, 0, msg.Length);
                        }
                    }
                    catch (IOException)
                    {
                        // A client that resets or drops its connection ends only that
                        // connection, and the listener goes on accepting.
                    }
                    // Shutdown and end connection
                    client.Close();
                }

            }
            catch (Exception ex) when (ex is SocketException || ex is InvalidOperationException)
            {
                // Here socket errors end the listener without any message shown, as does an
                // accept after ShowDlg stopped the listener while a client was connected.
                server.Stop();
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
