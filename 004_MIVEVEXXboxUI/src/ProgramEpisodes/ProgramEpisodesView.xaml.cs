/*
 * Code-behind for a CoreView listing program episodes; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MIVEVEX.Xbox.UI.ProgramEpisodes
{
    public partial class ProgramEpisodesView : CoreView
    {
        public ProgramEpisodesView()
        {
            InitializeComponent();
        }

    }
}
