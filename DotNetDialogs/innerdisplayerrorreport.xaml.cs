/*
 * Shows a window with the text of a file at a given path, titled with the product name and using a
 * caller-chosen title-bar colour. Unlike the other dialogs it has no owner handle and no result
 * code. The constructor does all the work, and the close button just closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;

namespace DotNetDialogs
{
    /// <summary>
    /// Interaction logic for InnerDisplayErrorReport.xaml
    /// </summary>
    public partial class InnerDisplayErrorReport : Window
    {
        private BrushConverter converter = new System.Windows.Media.BrushConverter();
        Assembly _thisAssembly;
        /// <summary>
        /// Only its FileName property is used, to hold the path; the dialog itself is never opened
        /// in this class.
        /// </summary>
        Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
        private string _filePath;

        public InnerDisplayErrorReport(string productName, string filepath, string borderColor)
        {
            InitializeComponent();

            this.Title = productName+" - Inner message";
            _thisAssembly = this.GetType().Assembly;
            // An unparsable colour string throws here, before the file is read.
            BorderTitle.Background = (System.Windows.Media.Brush) converter.ConvertFromString(borderColor);
            _filePath = filepath;
            openFileDialog1.FileName = _filePath;

            // The images load unconditionally, with no directory check, so a missing resource
            // makes the constructor throw.
            LogoImage.Source = LoadAssemblyImage("DotNetDialogs._res_dotnet.logo.png");
            CloseImgBrush.ImageSource = LoadAssemblyImage("DotNetDialogs._res_dotnet.close-icon.png");

            // If the file is missing, the text box keeps its XAML content; otherwise the whole
            // file is read into memory at once.
            if (File.Exists(openFileDialog1.FileName))
            {
                fileTextBox.Text = File.ReadAllText(openFileDialog1.FileName); 
            }

        }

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

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets a left press on any part of the window that no child handles move the window.
            this.DragMove();
        }

    }
}
