/*
 * Defines how to start playback of the program described by a ProgramModel.
 */
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.UI.Player
{
    public interface IProgramPlaybackInvoker
    {
        void PlayProgram(ProgramModel programModel);
    }
}
