/*
 * Holds an Xbox user id and the SAML token bytes from a token request.
 */
namespace MIVEVEX.Xbox.Services.XboxAuthorization
{
    public class XboxAuthorizationToken
    {
        public long Xuid { get; set; }
        public byte[] SamlToken { get; set; }
    }
}
