/*
 * Every public overload funnels into Send, which builds a request for the one shared HttpClient,
 * checks the status, deserializes the reply through the injected ISerialization and then calls
 * either the result or the failure callback. Overloads that take getBaseUri may resolve the url
 * against Settings.VideoApiBaseUrl first; all others send the url as given. Nothing is returned to
 * the caller, so results and errors arrive only through the callbacks and the error-page message.
 */
namespace MIVEVEX.Xbox.Data
{
	using System;
	using System.Net.Http;
	using System.Text;

	using GalaSoft.MvvmLight.Messaging;

	using MIVEVEX.Xbox.Common;
	using MIVEVEX.Xbox.Common.Exceptions;
	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Common.Network;
	using MIVEVEX.Xbox.Common.Resources;
	using MIVEVEX.Xbox.Common.Serialization;
	using MIVEVEX.Xbox.Services.Messages;

	using Ninject;

	/// <summary>
	/// GETs, or POSTs a JSON body, and hands the reply text and its deserialized T to the callback
	/// on the thread the reply arrives on. An error status, a network failure or a reply that does
	/// not deserialize goes to the failure callback and, when asked (always for the overloads
	/// without a flag), to the error page.
	/// </summary>
	public class NetworkWebRequestMaker : INetworkWebRequestMaker
	{
		private static readonly HttpClient Client = new HttpClient();

		/// <summary>
		/// Filled by Ninject property injection; an instance made with new needs IoC.Buildup first,
		/// or every reply ends in a NullReferenceException that takes the failure path.
		/// </summary>
		[Inject]
		public ISerialization Serialization { get; set; }

		#region Post Serialize/Deserialize Methods

		/// <summary>
		/// This overload has no failure callback, and it always requests the error page on failure;
		/// the base address applies only when getBaseUri is true.
		/// </summary>
		public void PostAndDeserializeTo<T>(Uri url, string data, Action<string, T> onResponseCallbackWithRootResult, bool getBaseUri = false) where T : class
		{
			this.Send(HttpMethod.Post, this.GetUri(url, getBaseUri), data, null, onResponseCallbackWithRootResult, null, true);
		}

		/// <summary>
		/// Unlike the first overload, this one sends the url exactly as given.
		/// </summary>
		public void PostAndDeserializeTo<T>(Uri url, string data, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class
		{
			this.Send(HttpMethod.Post, url, data, null, actionToInvokeWhenResultIsAvailable, actionToInvokeWhenFetchFails, navigateToErrorPageOnWebException);
		}

		public void PostAndDeserializeTo<T>(Uri url, string data, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class
		{
			this.Send(HttpMethod.Post, url, data, authHeader, actionToInvokeWhenResultIsAvailable, null, true);
		}

		public void PostAndDeserializeTo<T>(Uri url, string postData, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException) where T : class
		{
			this.Send(HttpMethod.Post, url, postData, authHeader, actionToInvokeWhenResultIsAvailable, null, navigateToErrorPageOnWebException);
		}

		public void PostAndDeserializeTo<T>(Uri url, string postData, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class
		{
			this.Send(HttpMethod.Post, url, postData, authHeader, actionToInvokeWhenResultIsAvailable, actionToInvokeWhenFetchFails, navigateToErrorPageOnWebException);
		}

		#endregion

		#region Get Serialize/Deserialize Methods

		public void GetAndDeserializeTo<T>(Uri url, Action<string, T> onResponseCallbackWithRootResult, bool getBaseUri = false) where T : class
		{
			this.Send(HttpMethod.Get, this.GetUri(url, getBaseUri), null, null, onResponseCallbackWithRootResult, null, true);
		}

		public void GetAndDeserializeTo<T>(Uri url, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class
		{
			this.Send(HttpMethod.Get, url, null, null, actionToInvokeWhenResultIsAvailable, actionToInvokeWhenFetchFails, navigateToErrorPageOnWebException);
		}

		public void GetAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class
		{
			this.Send(HttpMethod.Get, url, null, authHeader, actionToInvokeWhenResultIsAvailable, null, true);
		}

		public void GetAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException) where T : class
		{
			this.Send(HttpMethod.Get, url, null, authHeader, actionToInvokeWhenResultIsAvailable, null, navigateToErrorPageOnWebException);
		}

		public void GetAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class
		{
			this.Send(HttpMethod.Get, url, null, authHeader, actionToInvokeWhenResultIsAvailable, actionToInvokeWhenFetchFails, navigateToErrorPageOnWebException);
		}

		#endregion

		/// <summary>
		/// With getBaseUri a relative url is taken from Settings.VideoApiBaseUrl.
		/// </summary>
		private Uri GetUri(Uri url, bool getBaseUri)
		{
			return getBaseUri ? new Uri(new Uri(Settings.VideoApiBaseUrl), url) : url;
		}

		/// <summary>
		/// Returns at once; an exception thrown by the result callback takes the failure path too.
		/// </summary>
		private async void Send<T>(HttpMethod method, Uri url, string data, string authHeader, Action<string, T> onResult, Action<Exception> onFail, bool navigateToErrorPage) where T : class
		{
			// Everything sits inside the try because an exception escaping an async void method
			// cannot reach the caller.
			try
			{
				var request = new HttpRequestMessage(method, url);
				if (data != null)
				{
					// Any non-null data, even an empty string, is sent as a UTF-8 JSON body; GET
					// passes null and sends no body.
					request.Content = new StringContent(data, Encoding.UTF8, "application/json");
				}

				if (authHeader != null)
				{
					// TryAddWithoutValidation skips header parsing, so a value in a nonstandard
					// form is still sent; its false result is ignored.
					request.Headers.TryAddWithoutValidation("Authorization", authHeader);
				}

				// With ConfigureAwait(false) the rest of the method, callbacks included, can run
				// on a thread-pool thread rather than the UI thread.
				using (var response = await Client.SendAsync(request).ConfigureAwait(false))
				{
					// A status outside 200–299 throws HttpRequestException here, before the body
					// is read.
					response.EnsureSuccessStatusCode();
					var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					// Empty text, unparsable JSON and a JSON null all come back as null from the
					// JSON serializer and end as a FormatException.
					var result = this.Serialization.Deserialize<T>(text);
					if (result == null)
					{
						throw new FormatException("The reply from " + url + " is not a " + typeof(T).Name + ".");
					}

					onResult(text, result);
				}
			}
			catch (Exception e)
			{
				if (onFail != null)
				{
					// onFail runs first; if it throws, that exception leaves the async void method
					// and the error page is not requested.
					onFail(e);
				}

				if (navigateToErrorPage)
				{
					// The message is posted through the UI dispatcher because this catch may run
					// off the UI thread; every kind of failure gets the same server-error text
					// with retry or exit.
					DispatcherHelper.BeginInvoke(() => Messenger.Default.Send(new NavigateToErrorMessage(new ErrorData
						{
							Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
							Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage"),
							ErrorOptionsProvided = ErrorOptions.RetryOrExitApplication
						})));
				}
			}
		}
	}
}
