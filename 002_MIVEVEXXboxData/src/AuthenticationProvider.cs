/*
 * Implements the authentication provider so that both operations report success to their callbacks
 * at once, without using the token or credentials.
 */
namespace MIVEVEX.Xbox.Data
{
	using System;

	using MIVEVEX.Xbox.Services;

	public class AuthenticationProvider : IAuthenticationProvider
	{
		public void AssociateUser(byte[] samlToken, string userName, string password, Action<bool, string> callback)
		{
			callback.Invoke(true, "Success");
		}

		public void GetAppToken(byte[] samlToken, Action<bool, string> callback)
		{
			callback.Invoke(true, "Success");
		}
	}
}
