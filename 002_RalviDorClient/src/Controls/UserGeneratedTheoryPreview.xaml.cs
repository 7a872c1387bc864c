/*
 * Code-behind whose constructor only loads the control's XAML via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalviDorClient.Controls
{
    public partial class UserGeneratedTheoryPreview : UserControl
    {
        public UserGeneratedTheoryPreview( )
        {
            InitializeComponent();
        }
    }
}
