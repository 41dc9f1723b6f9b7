/*
 * Runs a text search by posting the query to the search endpoint. Each returned video that has
 * assets becomes a program or episode model, and the whole list goes to the caller's callback.
 */
namespace MIVEVEX.Xbox.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using MIVEVEX.Xbox.Common.Network;
	using MIVEVEX.Xbox.Data.Helpers;
	using MIVEVEX.Xbox.Data.Models;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;

	using Ninject;

	public class SearchDataProvider : ISearchDataProvider
	{
		/// <summary>
		/// Filled by Ninject property injection and stays null unless the provider is built through
		/// the container.
		/// </summary>
		[Inject]
		public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

		public void GetSearchResult(string query, Action<List<CoreModel>> callback)
		{
			// The callback receives an empty list when Count is zero or Data is null. Unlike
			// VideosDataProvider, search results are not filtered by IsPlayable.
			NetworkWebRequestMaker.PostAndDeserializeTo<VideosRootModel>(UriHelper.SearchUri, UriHelper.GetSearchQueryPostData(query),
																		 onResponseCallbackWithRootResult: (resultString, result) =>
																			 {
																				 var list = new List<CoreModel>();
																				 if (result.Count > 0 && result.Data != null)
																				 {
																					 foreach (Video video in result.Data.Where(v => v.Assets != null))
																					 {
																						 if (!video.IsEpisode())
																						 {
																							 list.Add(video.ConvertToProgram());
																						 }
																						 else
																						 {
																							 list.Add(video.ConvertToEpisode());
																						 }
																					 }
																				 }

																				 callback.Invoke(list);
																			 }, getBaseUri: false);
		}
	}
}
