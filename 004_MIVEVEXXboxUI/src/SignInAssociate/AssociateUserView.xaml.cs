/*
 * User association page that loads its XAML and focuses the email box.
 */
using System.Windows;

namespace MIVEVEX.Xbox.UI.SignInAssociate
{
    public partial class AssociateUserView : CoreView
    {
        public AssociateUserView()
        {
            this.InitializeComponent();
            this.EmailTextBox.Focus();
        }
    }
}
