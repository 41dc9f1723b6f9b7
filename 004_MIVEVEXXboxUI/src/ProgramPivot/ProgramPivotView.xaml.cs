using MIVEVEX.Xbox.Models;
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI.ProgramPivot
{
    public partial class ProgramPivotView : CoreView
    {

        public ProgramPivotView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the data set, removes the game detail pivot item if the data is not a game
        /// </summary>
        protected override void SetDataContext()
        {
            base.SetDataContext();
            var programModel = Data as ProgramModel;

            // A null Data, or Data that is not a ProgramModel, also removes the game detail tab.
            // Only a ProgramModel with IsGame set keeps it.
            if (programModel == null || !programModel.IsGame)
            {
                pivot.Items.Remove(GameDetailPivot);
            }
        }  
    }
}
