/*
 * Attached DocumentText property that feeds an HTML string to a WebBrowser through
 * NavigateToString whenever the bound value changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalviDorClient.Controls
{
    // Helper for WebBrowser.
    // Used for data binding (in particular DocumentText property)
    public class WebBrowserHelper
    {
        /// <summary>
        /// The change callback in the metadata is what makes the binding work; the getter and
        /// setter only store the value.
        /// </summary>
        public static readonly DependencyProperty DocumentTextProperty =
        DependencyProperty.RegisterAttached("DocumentText", typeof(string), typeof(WebBrowserHelper),
                                            new PropertyMetadata(OnDocumentTextChanged));


        public static string GetDocumentText(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(DocumentTextProperty);
        }

        public static void SetDocumentText(DependencyObject dependencyObject, string DocumentText)
        {
            dependencyObject.SetValue(DocumentTextProperty, DocumentText);
        }

        private static void OnDocumentTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser wb = (WebBrowser)d;
            // A null value is ignored, so the previously rendered page stays; an empty string
            // still navigates and clears the page.
            if (e.NewValue != null)
            {
                wb.NavigateToString((string)e.NewValue);
            }
        }
    }
}
