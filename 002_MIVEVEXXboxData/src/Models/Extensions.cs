/*
 * Maps feed Playlist and Video objects onto the app's series, episode and program models. The
 * conversions copy metadata, choose a thumbnail through ImageHelper, map the age gate through
 * RatingAdapter and pick a stream with GetVideoUri. IsEpisode is the test the data providers use
 * to choose between ConvertToEpisode and ConvertToProgram for each video.
 */
namespace MIVEVEX.Xbox.Data.Models
{
	using System;
	using System.Globalization;
	using System.Linq;

	using Common;

	using MIVEVEX.Xbox.Data.Helpers;
	using MIVEVEX.Xbox.Models;

	public static class Extensions
	{
		public static SeriesModel ConvertToSeries(this Playlist playlist)
		{
			var seriesModel = new SeriesModel();
			seriesModel.Id = playlist.PlaylistId;
			seriesModel.Title = playlist.Metadata.Name;
			seriesModel.Description = playlist.Metadata.Description;
			seriesModel.Link = playlist.Metadata.Url;
			// Asks for the fifth thumbnail at Medium size. With five or fewer thumbnails,
			// ImageHelper falls back to the first one.
			seriesModel.Thumbnail = ImageHelper.GetImage(playlist.Thumbnails, ImageHelper.ImageSize.Medium, 4);
			seriesModel.ReleaseDate = playlist.System.UpdatedAt;
			
			return seriesModel;
		}

		public static EpisodeModel ConvertToEpisode(this Video video)
		{
			var episodeModel = new EpisodeModel();
			episodeModel.SeriesName = video.Extra.VideoSeries;
			// Classification is split on single spaces, so "guide review" becomes the two
			// categories "guide" and "review".
			episodeModel.Categories = video.Metadata != null && video.Metadata.Classification != null ? video.Metadata.Classification.Split(' ').ToList() : null;
			episodeModel.Description = video.Metadata.Description;
			// Metadata.Duration is read as seconds, so 90 becomes a TimeSpan of 1 minute 30
			// seconds.
			episodeModel.Duration = TimeSpan.FromSeconds(video.Metadata.Duration);
			episodeModel.HasSubtitles = false;
			episodeModel.Id = video.Id;
			episodeModel.Link = video.Metadata.Url;
			episodeModel.ParentalRating = RatingAdapter.AdaptRating(video.Metadata.AgeGate);
			episodeModel.ReleaseDate = video.Metadata.PublishDate;
			episodeModel.Title = video.Metadata.Name;
			episodeModel.Video = GetVideoUri(video);
			episodeModel.Thumbnail = ImageHelper.GetImage(video.Thumbnails, ImageHelper.ImageSize.Medium, 4);
			return episodeModel;
		}

		
		/// <summary>
		/// Unlike episodes, programs take Title from Metadata.Title and Name from Metadata.Name,
		/// use the first thumbnail, and carry the object and guide/game/live flags.
		/// </summary>
		public static ProgramModel ConvertToProgram(this Video video)
		{
			string objectName = string.Empty;
			string legacyId = string.Empty;
			// Object relations take priority. ObjectName and LegacyId come from the first
			// relation. Without relations, ObjectName comes from the tag whose TagType equals
			// Constants.ObjectName, and LegacyId stays empty.
			if (video.ObjectRelations != null && video.ObjectRelations.Count > 0)
			{
				 objectName = video.ObjectRelations.FirstOrDefault().ObjectName;
				 legacyId = video.ObjectRelations.FirstOrDefault().LegacyId;
				var platforms = video.ObjectRelations.Select(or => or.Platform).ToList();
			}
			else
			{
				if (video.Tags != null && video.Tags.Count > 0)
				{
					var platforms = video.Tags.Where(t => !string.IsNullOrEmpty(t.TagType) && t.TagType.Equals(Constants.Platform)).Select(t => t.DisplayName).ToList();
					objectName = video.Tags.Where(t => !string.IsNullOrEmpty(t.TagType) && t.TagType.Equals(Constants.ObjectName)).Select(t => t.DisplayName).FirstOrDefault();
				}
			}

			// Object type is always read from the tags, even when relations supplied the name. It
			// is null when there are no tags or no matching tag.
			var objectType = video.Tags != null ? video.Tags.Where(t => !string.IsNullOrEmpty(t.TagType) && t.TagType.Equals(Constants.ObjectType)).Select(t => t.DisplayName).FirstOrDefault() : null;
			
			var programModel = new ProgramModel();
			programModel.Description = video.Metadata.Description;
			programModel.Name = video.Metadata.Name;
			programModel.Duration = TimeSpan.FromSeconds(video.Metadata.Duration);
			programModel.HasSubtitles = false;
			programModel.Categories = video.Metadata != null && video.Metadata.Classification != null ? video.Metadata.Classification.Split(' ').ToList() : null;
			programModel.Id = video.Id;
			programModel.ParentalRating = RatingAdapter.AdaptRating(video.Metadata.AgeGate);
			programModel.ReleaseDate = video.Metadata.PublishDate;
			programModel.Title = video.Metadata.Title;
			programModel.Video = GetVideoUri(video);
			programModel.Link = video.Metadata.Url;
			programModel.Thumbnail = ImageHelper.GetImage(video.Thumbnails, ImageHelper.ImageSize.Medium, 0);
			programModel.LegacyId = legacyId;
			programModel.ObjectName = objectName;
			// The check lowercases the text and looks for a substring, so a classification of
			// "Strategy Guide" sets IsGuide.
			programModel.IsGuide = !string.IsNullOrEmpty(video.Metadata.Classification) && video.Metadata.Classification.ToLower().Contains("guide");
			// This is an exact, case-sensitive comparison, so "Games" does not set IsGame.
			programModel.IsGame = !string.IsNullOrEmpty(objectType) && objectType.Equals("games");
			programModel.IsLive = video.Extra != null && video.Extra.Live;
			// Settings.ProgramMediaAssetId is used as a format string and filled with the video
			// id, formatted with the invariant culture.
			programModel.MediaAssetId = String.Format(CultureInfo.InvariantCulture, Settings.ProgramMediaAssetId, video.Id);
			return programModel;
		}

		public static Uri GetVideoUri(Video video)
		{
			// Picks the highest-bitrate asset strictly below Settings.MaxBitrate. For example,
			// bitrates 800, 1500 and 3000 with a cap of 2000 give the 1500 asset. If none is below
			// the cap, the first asset in list order is used.
			var asset = video.Assets.OrderByDescending(a => a.Bitrate).FirstOrDefault(a => a.Bitrate < Settings.MaxBitrate);
			if (asset != null) return asset.Url;
			return video.Assets[0].Url;
		}

		/// <summary>
		/// A video counts as an episode only when Extra names a series other than the literal
		/// "none". The comparison is case-sensitive.
		/// </summary>
		public static bool IsEpisode(this Video video)
		{
			return video.Extra != null && !string.IsNullOrEmpty(video.Extra.VideoSeries) && !video.Extra.VideoSeries.Equals("none");
		}
	}
}
