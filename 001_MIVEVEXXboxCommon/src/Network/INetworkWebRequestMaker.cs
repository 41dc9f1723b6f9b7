/*
 * Contract for sending HTTP POST and GET requests and passing the result to a callback as a string
 * and a deserialized T, where T must be a reference type. POST overloads also take a body string.
 * Across both groups, overloads differ by an optional authorization header string, an optional
 * failure callback that receives the Exception, and a navigateToErrorPageOnWebException flag.
 */
namespace MIVEVEX.Xbox.Common.Network
{
    using System;

    public interface INetworkWebRequestMaker
    {
        #region Post Serialize/Deserialize Methods

        /// <summary>
        /// Overloads without a failure callback or flag leave error handling to the implementation.
        /// getBaseUri true resolves a relative url against Settings.VideoApiBaseUrl; false uses it as given.
        /// </summary>
        void PostAndDeserializeTo<T>(Uri url, string data, Action<string, T> onResponseCallbackWithRootResult, bool getBaseUri = false) where T : class;

        /// <summary>
        /// Takes a failure callback and the navigation flag, but no authorization header.
        /// </summary>
        void PostAndDeserializeTo<T>(Uri url, string data, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class;

        /// <summary>
        /// Takes an authorization header but no failure callback and no navigation flag.
        /// </summary>
        void PostAndDeserializeTo<T>(Uri url, string data, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class;

        void PostAndDeserializeTo<T>(Uri url, string postData, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException) where T : class;

        /// <summary>
        /// The fullest POST form: header, failure callback and navigation flag.
        /// </summary>
        void PostAndDeserializeTo<T>(Uri url, string postData, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class;

        #endregion

        #region Get Serialize/Deserialize Methods

        /// <summary>
        /// Mirrors the first POST overload without a body, with the same getBaseUri choice.
        /// </summary>
        void GetAndDeserializeTo<T>(Uri url, Action<string, T> onResponseCallbackWithRootResult, bool getBaseUri = false) where T : class;

        void GetAndDeserializeTo<T>(Uri url, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class;

        void GetAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class;

        void GetAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException) where T : class;

        /// <summary>
        /// The fullest GET form, matching the fullest POST overload without a body.
        /// </summary>
        void GetAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class;

        #endregion
    }
}
