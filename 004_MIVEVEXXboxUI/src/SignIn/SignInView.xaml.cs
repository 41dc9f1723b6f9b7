/*
 * Code-behind for the sign-in page; its constructor only loads the XAML.
 */
using Microsoft.Xbox.Controls;
using System.Windows.Controls;

namespace MIVEVEX.Xbox.UI.SignIn
{
    public partial class SignInView : CoreView
    {
        public SignInView()
        {
            InitializeComponent();
        }


    }
}
