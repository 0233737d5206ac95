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
    /// Interaction logic for ProgressBar.xaml
    /// </summary>
    public partial class ProgressBar : Window
    {
        Assembly thisAssembly = null;
        /// <summary>
        /// Static, so a second window of this type replaces these references; stop and hide abort
        /// whichever animation thread was started last.
        /// </summary>
        private static Thread SocketThread;
        private static Thread UpdateProgressAsync;
        private TcpListener server;

        /// <summary>
        /// parameters needs at least three entries: [0] is only checked for being empty, [1] is the
        /// title bar colour, [2] is the window title prefix. The listener starts here, so commands
        /// can arrive before ShowDlg.
        /// </summary>
        public ProgressBar(ref string[] parameters)
        {
            InitializeComponent();
            thisAssembly = this.GetType().Assembly; // Get assembly where MyResources are embedded
            m_TitleBackColor = parameters[1];
            this.Title = parameters[2] + " - Progress bar";
            // Accepts colour names or hex strings such as "#FF336699"; a string the converter
            // cannot parse throws here, before the listener starts.
            BorderTitle.Background = (Brush)converter.ConvertFromString(m_TitleBackColor);
            m_runningDir = parameters[0];
            // The directory value is never used as a path; only an empty string matters, and it
            // skips the logo.
            if (m_runningDir != "")
            {
                this.LogoImage.Source = LoadAssemblyImage("DotNetDialogsAsync.res.logo.png");
            }
            // A foreground thread by default, so the process stays alive until the listener
            // returns.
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
            // Resource names take the form namespace.folder.file; with a wrong name
            // GetManifestResourceStream returns null and this line throws.
            thisAssembly.GetManifestResourceStream(img).CopyTo(ms);
            ms.Position = 0;

            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.StreamSource = ms;
            src.CacheOption = BitmapCacheOption.Default;
            src.EndInit();
            // Frozen so the image can be used from a thread other than the one that built it.
            src.Freeze();
            return src;
        }

        /// <summary>
        /// Runs until aborted. One step every 250 ms wraps from 99 back to 0, so a full sweep takes
        /// 100 × 250 ms = 25 s.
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
        /// Blocks the caller until the window closes, and must run on the thread that created the
        /// window. The animation thread starts first so the bar already moves when the dialog
        /// appears.
        /// </summary>
        public void ShowDlg(string msg)
        {
            this.msgLabel.Text = msg;
            this.progressBar1.Value = 0;

            UpdateProgressAsync = new Thread(new ThreadStart(UpdateProgress));
            UpdateProgressAsync.Start();
            try
            {
                //Inicializa la venta y muestra la visual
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
        /// Marshalled to the UI thread, so any thread may call it; it waits until the text is set.
        /// </summary>
        public void UpdateMsg(string msg)
        {
                    this.Dispatcher.Invoke(() =>
                    {
                        return this.msgLabel.Text = msg;
                    });
        }

        /// <summary>
        /// Marshalled to the UI thread like UpdateMsg, so any thread may call it; the animation
        /// thread keeps stepping from this value.
        /// </summary>
        public void SetProgress(int iProgress)
        {
            this.Dispatcher.Invoke(() =>
            {
                this.progressBar1.Value = iProgress;
                this.progressBar1.InvalidateVisual();
            });
        }

        /// <summary>
        /// Invoke lets other threads close the window, which makes ShowDialog in ShowDlg return.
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
        /// With WindowStyle None there is no title bar, so a left press anywhere drags the window.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        /// <summary>
        /// Serves one loopback client at a time. Each Read is taken as one whole message of at most
        /// 512 bytes, so a message split over reads, or two joined in one read, are not separated.
        /// </summary>
        private void Listener()
        {
            try
            {
                // A non-numeric DEFAULT_PORT throws FormatException, which the SocketException
                // handler below does not catch.
                int port = Convert.ToInt32(Properties.Resources.DEFAULT_PORT);
                // Set the TcpListener on the configured port.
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
                            data = Encoding.ASCII.GetString(bytes, 0, readbytes);
                            //Stop install, abort thread ad close window
                            if (data.Contains("stop"))
                            {
                                listening = false;
                                this.Dispatcher.Invoke(new Action(() => { UpdateProgressAsync?.Abort(); }));
                                this.Dispatcher.Invoke(new Action(() => { Close(); }));
                                // Skips the echo; the client is still closed below and the outer loop
                                // then ends.
                                break;
                            }
                            if (data.Contains("hide"))
                            {
                                this.Dispatcher.Invoke(new Action(() => { UpdateProgressAsync?.Abort(); }));
                                this.Dispatcher.Invoke(new Action(() => { Hide(); }));
                                // Ends this connection without an echo, but the listener keeps
                                // accepting, so later messages still update the hidden window.
                                break;
                            }
                            else
                            {

                                //Split origin data into tokens
                                int cProgress;
                                // Format is text[,progress]. For example, "Copying files,40" sets the
                                // label to "Copying files" and the bar to at least 40. Text with its
                                // own comma is cut there, and a non-numeric second token counts as 0.
                                string[] msgTokens = data.Split(',');
                                //Only text
                                if (msgTokens.Length <= 1 || !Int32.TryParse(msgTokens[1], out cProgress))
                                    cProgress = 0;

                                this.Dispatcher.Invoke(() =>
                                {
                                    return this.msgLabel.Text = msgTokens[0];
                                });

                                // The bar only moves forward: at 60, a message with 40 leaves it at
                                // 60. Text alone gives 0 and leaves it unchanged.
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
                // Socket errors, such as the port already being in use, are shown in the label.
                // So is an accept after ShowDlg stopped the listener while a client was connected.
                this.Dispatcher.Invoke(() =>
                {
                    return this.msgLabel.Text = ex.ToString();
                });
                server.Stop();
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
