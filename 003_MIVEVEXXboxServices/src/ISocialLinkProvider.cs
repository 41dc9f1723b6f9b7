/*
 * Builds a URI for each kind of content model: program, live program, series and episode.
 */
using System;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface ISocialLinkProvider
    {
        Uri GetProgramUri(ProgramModel model);
        Uri GetLiveProgramUri(LiveProgramModel model);
        Uri GetSeriesUri(SeriesModel model);
        Uri GetEpisodeUri(EpisodeModel model);
    }
}
