// Stand-in for the Facebook SDK for Unity (Facebook.Unity); a sign-in service, not rebuilt.
// Init succeeds, login signs in the user named by GAME_FB_USER, invite and share answer not cancelled.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { string Error { get; } bool Cancelled { get; } string RawResult { get; } }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
        public AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }
    }

    class Result : ILoginResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public override string ToString() => $"Result(Error: {Error ?? "none"}, Cancelled: {Cancelled}, RawResult: {RawResult})";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // The SDK finishes initialising after the call returns (later in the frame), as on a device.
            UnityEngine.Engine.AddTimed(null, 0f, () => { IsInitialized = true; onInitComplete?.Invoke(); });
        }

        /// <summary>
        /// This only writes to the log here; the real call records an app activation event with
        /// Facebook.
        /// </summary>
        public static void ActivateApp() => UnityEngine.Debug.Log("Facebook: app activated");

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var r = new Result();
            if (!IsInitialized) { r.Error = "Facebook SDK is not initialized"; r.RawResult = "{\"error\":\"" + r.Error + "\"}"; }
            else
            {
                string user = Environment.GetEnvironmentVariable("GAME_FB_USER");
                if (string.IsNullOrEmpty(user)) user = "fb-user-1";
                var perms = new List<string>(permissions ?? new string[0]);
                AccessToken.CurrentAccessToken = r.AccessToken = new AccessToken("token:" + user, user);
                // No login dialog is shown and no permission is asked of the user; RawResult is
                // this locally built dictionary, not a reply from Facebook as in the real SDK.
                r.RawResult = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> {
                    ["user_id"] = user, ["access_token"] = r.AccessToken.TokenString, ["permissions"] = string.Join(",", perms) });
                UnityEngine.Debug.Log("Facebook: logged in as " + user);
            }
            callback?.Invoke(r);
        }

        public static void LogOut()
        {
            if (AccessToken.CurrentAccessToken != null) UnityEngine.Debug.Log("Facebook: logged out " + AccessToken.CurrentAccessToken.UserId);
            AccessToken.CurrentAccessToken = null;
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            // This only logs here; the real call opens a share dialog and posts only if the user
            // confirms it.
            UnityEngine.Debug.Log($"Facebook: share \"{linkName}\" \"{linkCaption}\" \"{linkDescription}\" link {link} picture {picture}" + (string.IsNullOrEmpty(toId) ? "" : " to " + toId));
            callback?.Invoke(new Result { RawResult = "{\"posted\":true}" });
        }

        public static void ResetStandIn() { AccessToken.CurrentAccessToken = null; IsInitialized = false; }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                UnityEngine.Debug.Log($"Facebook: app invite link {appLinkUrl} image {previewImageUrl}");
                callback?.Invoke(new Result { RawResult = "{\"didComplete\":true}" });
            }
        }
    }
}
