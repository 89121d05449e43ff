// Stand-in for the Facebook SDK for Unity (Facebook.Unity). No network: the SDK is always
// initialized and nobody is logged in unless the host logs in with a token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public string TokenString { get; private set; }

        /// <summary>The logged-in user's token, or null when logged out.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        internal AccessToken(string tokenString) { TokenString = tokenString; }
    }

    public static class FB
    {
        public static bool IsInitialized { get { return true; } }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Host: logs in with the given token (FB.IsLoggedIn is then true).</summary>
        public static void LogIn(string token) { AccessToken.CurrentAccessToken = new AccessToken(token); }

        internal static void HostReset() { AccessToken.CurrentAccessToken = null; }
    }
}
