/*
 * Attached property that pushes a bound FlowDocument into a RichTextBox, whose own Document
 * property cannot be bound directly. The change callback copies each new non-null value across, so
 * binding null leaves the last document on screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RalviDorClient.Controls
{
    public class RichTextBoxHelper
    {
        public static readonly DependencyProperty DocumentProperty =
        DependencyProperty.RegisterAttached("Document", typeof(FlowDocument), typeof(RichTextBoxHelper), new PropertyMetadata(OnDocumentChanged));

        public static FlowDocument GetDocument(DependencyObject dependencyObject)
        {
            return (FlowDocument)dependencyObject.GetValue(DocumentProperty);
        }

        public static void SetDocument(DependencyObject dependencyObject, FlowDocument Document)
        {
            dependencyObject.SetValue(DocumentProperty, Document);
        }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast means the property may only be attached to a RichTextBox; on any other
            // element the callback throws InvalidCastException.
            RichTextBox Rtb = (RichTextBox)d;
            if (e.NewValue != null)
            {
                Rtb.Document = (FlowDocument)e.NewValue;
            }
        }            
    }
}
