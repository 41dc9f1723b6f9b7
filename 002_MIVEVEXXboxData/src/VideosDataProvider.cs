/*
 * Fetches video lists, series and single videos from playlist, related, search and video
 * endpoints, and passes the converted models to callbacks rather than returning them. Each public
 * method builds a URI or post body with UriHelper and calls the injected NetworkWebRequestMaker.
 * In the response handler it drops videos without assets, converts them with the Extensions
 * mappers and keeps only playable ones. ParseVideos has one overload for playlist responses and
 * one for root video lists. ParseLiveVideos maps every video as a program.
 */
namespace MIVEVEX.Xbox.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using MIVEVEX.Xbox.Common;
	using MIVEVEX.Xbox.Common.Network;
	using MIVEVEX.Xbox.Data.Helpers;
	using MIVEVEX.Xbox.Data.Models;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;

	using Ninject;

	/// <summary>
	/// Serves both the video-list and episode interfaces. The two GetEpisodes overloads accept
	/// either a series or an episode-typed program.
	/// </summary>
	public class VideosDataProvider : IVideosDataProvider, IEpisodeDataProvider
	{
		/// <summary>
		/// Set by Ninject property injection. Every method dereferences it, so the provider must
		/// come from the container.
		/// </summary>
		[Inject]
		public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

		public void GetUpcomingLiveEvents(Action<List<MediaContentModel>> callback)
		{
			// Upcoming live events read the same featured playlist as GetFeaturedVideos, but they
			// are parsed as live videos, so series episodes appear as programs.
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(Settings.FeaturedPlaylistId, 100),
																 (resultString, result) => { ParseLiveVideos(result, callback); });
		}

		public void GetPastLiveEvents(Action<List<MediaContentModel>> callback)
		{
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(Settings.PastLivePlaylistId, 100),
																 (resultString, result) => { ParseLiveVideos(result, callback); });
		}

		public void GetLiveEvents(Action<List<MediaContentModel>> callback)
		{
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(Settings.OnNowPlaylistId, 100),
																 (resultString, result) => { ParseLiveVideos(result, callback); });
		}

		/// <summary>
		/// Every video goes through ConvertToProgram, so IsLive comes from Extra.Live and episodes
		/// are not split out. A null Videos or Data yields an empty list.
		/// </summary>
		private void ParseLiveVideos(Playlist result, Action<List<MediaContentModel>> callback)
		{
			var list = new List<MediaContentModel>();
			if (result.Videos != null && result.Videos.Data != null)
			{
				// Videos without assets are skipped before mapping, as in ParseVideos.
				foreach (var video in result.Videos.Data.Where(v => v.Assets != null))
				{
					var programModel = video.ConvertToProgram();
					if (programModel.IsPlayable)
					{
						list.Add(programModel);
					}
				}
			}

			callback.Invoke(list);
		}

		public void GetFeaturedVideos(Action<List<MediaContentModel>> callback)
		{
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(Settings.FeaturedPlaylistId, 100),
																 (resultString, result) => { ParseVideos(result, callback); });
		}

		public void GetMostPopularVideos(Action<List<MediaContentModel>> callback)
		{
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(Settings.MostPopularPlaylistId, 100),
																 (resultString, result) => { ParseVideos(result, callback); });
		}

		public void GetPlaylistVideos(string playlistId, Action<List<MediaContentModel>, string> callback)
		{
			// The second callback argument is the playlist name, or an empty string when the
			// response has no metadata. ParseVideos calls the wrapper lambda with the filtered
			// models.
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(playlistId, 100), (resultString, result) => ParseVideos(result, models => callback.Invoke(models, (result != null && result.Metadata != null) ? result.Metadata.Name : string.Empty)));
		}

		public void GetRelatedVideos(string id, Action<List<MediaContentModel>> callback)
		{
			NetworkWebRequestMaker.GetAndDeserializeTo<VideosRootModel>(UriHelper.GetRelatedUri(id),
																		 (resultString, result) => { ParseVideos(result, callback); });
		}

		/// <summary>
		/// This overload handles root responses such as related videos. It needs a positive Count
		/// as well as non-null Data, while the Playlist overload checks only Videos and Data.
		/// </summary>
		private void ParseVideos(VideosRootModel result, Action<List<MediaContentModel>> callback)
		{
			var list = new List<MediaContentModel>();
			if (result.Count > 0 && result.Data != null)
			{
				foreach (var video in result.Data.Where(v => v.Assets != null))
				{
					if (video.IsEpisode())
					{
						var episode = video.ConvertToEpisode();
						if (episode.IsPlayable)
						{
							// Sets the same Extra.VideoSeries value that ConvertToEpisode already
							// copied.
							episode.SeriesName = video.Extra.VideoSeries;
							list.Add(episode);
						}
					}
					else
					{
						var program = video.ConvertToProgram();
						if (program.IsPlayable)
						{
							list.Add(program);
						}
					}
				}
			}

			callback.Invoke(list);
		}

		private void ParseVideos(Playlist result, Action<List<MediaContentModel>> callback)
		{
			var list = new List<MediaContentModel>();
			if (result.Videos != null && result.Videos.Data != null)
			{
				foreach (var video in result.Videos.Data.Where(v => v.Assets != null))
				{
					if (video.IsEpisode())
					{
						var episode = video.ConvertToEpisode();
						if (episode.IsPlayable)
						{
							episode.SeriesName = video.Extra.VideoSeries;
							list.Add(episode);
						}
					}
					else
					{
						ProgramModel program = video.ConvertToProgram();
						if (program.IsPlayable)
						{
							list.Add(program);
						}
					}
				}
			}

			callback.Invoke(list);
		}

		public void GetAllVideoSeries(Action<List<SeriesModel>> callback)
		{
			// Every returned playlist becomes a series with no playability filter. A zero Count or
			// null Data gives an empty list.
			NetworkWebRequestMaker.PostAndDeserializeTo<PlaylistRootModel>(UriHelper.PlaylistSearchUri, UriHelper.PlaylistPostData,
																		 onResponseCallbackWithRootResult: (resultString, result) =>
																		 {
																			 var list = new List<SeriesModel>();
																			 if (result.Count > 0 && result.Data != null)
																			 {
																				 foreach (Playlist playlist in result.Data)
																				 {
																					 list.Add(playlist.ConvertToSeries());
																				 }
																			 }

																			 callback.Invoke(list);
																		 }, getBaseUri: false);
		}

		/// <summary>
		/// Reports only the first episode that passes the parental check and then IsPlayable, and
		/// returns from the loop. If nothing qualifies, the callback is never invoked.
		/// </summary>
		public void GetMostRecentEpisode(SeriesModel series, Action<EpisodeModel> callback, Func<EpisodeModel, bool> isParentalControlAccessible)
		{
			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(series.Id, 5),
				(resultString, result) =>
					{
						if (result.Videos != null && result.Videos.Data != null)
						{
							foreach (var video in result.Videos.Data.Where(v => v.Assets != null))
							{
								var episode = video.ConvertToEpisode();
								// SeriesName and PlaylistId come from the passed series,
								// overriding the name ConvertToEpisode read from the video.
								episode.SeriesName = series.Title;
								episode.PlaylistId = series.Id;
								if (isParentalControlAccessible(episode) && episode.IsPlayable)
								{
									callback.Invoke(episode);
									return;
								}
							}
						}
					});
		}

		public void GetEpisodes(SeriesModel series, int maxEpisodesToReturn, Action<List<EpisodeModel>> callback)
		{
			// Zero or negative means no limit; the limit applies to the episodes returned.
			if (maxEpisodesToReturn <= 0)
			{
				maxEpisodesToReturn = 999999;
			}

			// A series with an id is loaded as a playlist. One without an id is searched by title,
			// and those episodes get no PlaylistId.
			if (!string.IsNullOrEmpty(series.Id))
			{
				NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(series.Id, 100),
					(resultString, result) =>
						{
							var list = new List<EpisodeModel>();
							if (result.Videos != null && result.Videos.Data != null)
							{
								foreach (var video in result.Videos.Data.Where(v => v.Assets != null))
								{
									var episode = video.ConvertToEpisode();
									if (episode.IsPlayable)
									{
										episode.SeriesName = series.Title;
										episode.PlaylistId = series.Id;
										list.Add(episode);
									}
								}
							}

							// Filtering happens before Take. With a limit of 3 over the videos
							// [playable, unplayable, playable, playable, playable], the first,
							// third and fourth videos are returned.
							callback.Invoke(list.Take(maxEpisodesToReturn).ToList());
						});
			}
			else
			{
				// The title search does not check IsEpisode, so every playable video it finds is
				// returned as an episode.
				NetworkWebRequestMaker.PostAndDeserializeTo<VideosRootModel>(UriHelper.SearchUri, UriHelper.GetMoreEpisodesPostData(series.Title), 
					onResponseCallbackWithRootResult: (resultString, result) =>
					{
						var list = new List<EpisodeModel>();
						if (result.Count > 0 && result.Data != null)
						{
							foreach (var video in result.Data.Where(v => v.Assets != null))
							{
								var episode = video.ConvertToEpisode();
								if (episode.IsPlayable)
								{
									episode.SeriesName = series.Title;
									list.Add(episode);
								}
							}
						}

						callback.Invoke(list.Take(maxEpisodesToReturn).ToList());
					}, getBaseUri: false);
			}
		}

		public void GetVideos(string category, Action<List<MediaContentModel>> callback)
		{
			// Any category other than "review" or "guide", including null, uses the previews
			// playlist. The match is case-sensitive.
			var playlistId = Settings.PreviewsPlaylistId;

			switch (category)
			{
				case "review":
					playlistId = Settings.ReviewsPlaylistId;
					break;

				case "guide":
					playlistId = Settings.GuidesPlaylistId;
					break;

				default:
					break;
			}

			NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(UriHelper.GetPlaylistUri(playlistId, 100), (resultString, result) => { ParseVideos(result, callback); });
		}

		/// <summary>
		/// Only an EpisodeModel has a series to expand. For any other program the callback is never
		/// called.
		/// </summary>
		public void GetEpisodes(ProgramModel program, Action<List<EpisodeModel>> callback)
		{
			if (program is EpisodeModel)
			{
				var episodeModel = program as EpisodeModel;
				// The constructed series carries the episode's PlaylistId. If that id is empty,
				// GetEpisodes switches to a title search.
				var seriesModel = new SeriesModel { Id = episodeModel.PlaylistId, Title = episodeModel.SeriesName };

				// Results are capped at Settings.ResultsPageSize, or unlimited if that value is
				// zero or less.
				GetEpisodes(seriesModel, Settings.ResultsPageSize, callback);
			}
		}

		//Get Video by Id
		public void GetVideo(string id, Action<MediaContentModel> callback)
		{
			// The callback receives null when the converted model is not playable, so callers must
			// handle a null result.
			NetworkWebRequestMaker.GetAndDeserializeTo<Video>(UriHelper.GetVideoUri(id), onResponseCallbackWithRootResult: (resultString, video) =>
			{
				if (video.IsEpisode())
				{
					var episode = video.ConvertToEpisode();
					if (episode.IsPlayable)
					{
						episode.SeriesName = video.Extra.VideoSeries;
						callback.Invoke(episode);
					}
					else
					{
						callback.Invoke(null);
					}
				}
				else
				{
					ProgramModel program = video.ConvertToProgram();
					if (program.IsPlayable)
					{
						callback.Invoke(program);
					}
					else
					{
						callback.Invoke(null);
					}
				}
			}, getBaseUri: false);
		}

		public void GetSeries(string id, Action<SeriesModel> callback)
		{
			// PlaylistByIdPostData is filled with the id. Only the first converted playlist is
			// passed on, or null when the response has none.
			NetworkWebRequestMaker.PostAndDeserializeTo<PlaylistRootModel>(UriHelper.PlaylistSearchUri, string.Format(UriHelper.PlaylistByIdPostData, id),
																		 onResponseCallbackWithRootResult: (resultString, result) =>
																		 {
																			 var list = new List<SeriesModel>();
																			 if (result.Count > 0 && result.Data != null)
																			 {
																				 foreach (Playlist playlist in result.Data)
																				 {
																					 list.Add(playlist.ConvertToSeries());
																				 }
																			 }

																			 callback.Invoke(list.FirstOrDefault());
																		 }, getBaseUri: false);
		}
	}
}
