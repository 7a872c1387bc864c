/*
 * User control exposing two string dependency properties, DocUri and StrDocFlow, for its markup
 * and bindings to use. The constructor loads the XAML half of the partial class through
 * InitializeComponent, which wires up the named elements and event handlers declared there.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.AccessControl;

namespace RalviDorClient.Controls
{
    public partial class TheoryPreview : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no callback runs when the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty DocUriProperty =
           DependencyProperty.Register("DocUri", typeof(string), typeof(TheoryPreview));

        public string DocUri
        {
            get { return (string)GetValue(DocUriProperty); }
            set { SetValue(DocUriProperty, value); }
        }

        /// <summary>
        /// Like DocUri, this has a null default and no change callback; anything that reacts to it
        /// must bind to it.
        /// </summary>
        public static readonly DependencyProperty StrDocFlowProperty =
           DependencyProperty.Register("StrDocFlow", typeof(string), typeof(TheoryPreview));

        public string StrDocFlow
        {
            get { return (string)GetValue(StrDocFlowProperty); }
            set { SetValue(StrDocFlowProperty, value); }
        }

        public TheoryPreview()
        {
            InitializeComponent();            
        }

        private void BtnGoBack_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
