/*
 * Per-program playback state: a resume position stored as a TimeSpan and a separate completed
 * flag, each with set, remove and get operations.
 */
using System;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface IPlaybackProgressDataRepository
    {
        void SetProgress(ProgramModel program, TimeSpan position);
        void RemoveProgress(ProgramModel program);
        TimeSpan GetProgress(ProgramModel program);
        void SetCompleted(ProgramModel program);
        void RemoveCompleted(ProgramModel program);
        Boolean GetCompleted(ProgramModel program);
    }
}
