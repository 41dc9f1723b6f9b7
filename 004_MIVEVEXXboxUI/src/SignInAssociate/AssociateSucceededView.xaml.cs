/*
 * Page shown after account association succeeds; it loads its XAML, then gives the home button
 * initial focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MIVEVEX.Xbox.UI.SignInAssociate
{
    public partial class AssociateSucceededView : CoreView
    {
        public AssociateSucceededView()
        {
            this.InitializeComponent();
            this.HomeButton.Focus();
        }
    }
}
