/*
 * Parses the named XAML files as plain XML, without loading WPF. Each root window must have a
 * Width and WindowStyle None, each Label, CheckBox and TextBlock must carry a non-blank caption
 * attribute, and each Button must have a size or content.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace DotNetDialogs.Tests
{
    /// <summary>
    /// Reads the views whose code-behind sets no text: every caption must come from the XAML, and
    /// every button must have a size it can be clicked at.
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// The x: namespace is used only to read x:Name for a failing button's message.
        /// </summary>
        static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Theory]
        [InlineData("StopSessionMsgBox.xaml")]
        [InlineData("StartSlideShowForm.xaml")]
        [InlineData("UpdaterForm.xaml")]
        public void EveryControlShowsTextAndEveryButtonHasASize(string view)
        {
            XElement window = XDocument.Load(Path.Combine(LibraryAssemblyTests.Root, "DotNetDialogs", view)).Root!;
            string? Attribute(XElement element, string name) => (string?)element.Attribute(name);
            // Elements are matched by local name at any depth, so their XML namespace does not
            // matter.
            var elements = window.Descendants().ToList();

            Assert.NotNull(Attribute(window, "Width"));
            Assert.Equal("None", Attribute(window, "WindowStyle"));
            // A caption given as child content instead of as an attribute also fails.
            Assert.All(elements.Where(e => e.Name.LocalName is "Label" or "CheckBox"),
                e => Assert.False(string.IsNullOrWhiteSpace(Attribute(e, "Content"))));
            Assert.All(elements.Where(e => e.Name.LocalName == "TextBlock"),
                e => Assert.False(string.IsNullOrWhiteSpace(Attribute(e, "Text"))));
            foreach (XElement button in elements.Where(e => e.Name.LocalName == "Button"))
            {
                XElement border = button.Parent!;
                // A button inside a Border needs Content, and the Border needs both Width and
                // Height. Any other button passes with either Content or Height.
                if (border.Name.LocalName == "Border")
                    Assert.True(Attribute(button, "Content") != null && Attribute(border, "Width") != null
                        && Attribute(border, "Height") != null, (string?)button.Attribute(XamlNamespace + "Name"));
                else
                    Assert.True(Attribute(button, "Content") != null || Attribute(button, "Height") != null);
            }
        }
    }
}
