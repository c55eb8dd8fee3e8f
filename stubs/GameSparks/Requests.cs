// Stand-in for the GameSparks SDK's request builders (GameSparks.Api.Requests); not the SDK.
// Each Set... puts one field into the request body that the in-process backend reads.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
        {
            request.AddString("deviceId", UnityEngine.SystemInfo.deviceUniqueIdentifier);
            request.AddString("deviceOS", "LINUX");
        }
        public DeviceAuthenticationRequest SetDisplayName(string v) => Set("displayName", v);
    }

    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest() : base("FacebookConnectRequest") { }
        public FacebookConnectRequest SetAccessToken(string v) => Set("accessToken", v);
        public FacebookConnectRequest SetSyncDisplayName(bool v) => Set("syncDisplayName", v);
        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool v) => Set("doNotLinkToCurrentPlayer", v);
    }

    public class EndSessionRequest : GSTypedRequest<EndSessionRequest, EndSessionResponse>
    {
        public EndSessionRequest() : base("EndSessionRequest") { }
    }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest() : base("ChangeUserDetailsRequest") { }
        public ChangeUserDetailsRequest SetDisplayName(string v) => Set("displayName", v);
    }

    public class ListGameFriendsRequest : GSTypedRequest<ListGameFriendsRequest, ListGameFriendsResponse>
    {
        public ListGameFriendsRequest() : base("ListGameFriendsRequest") { }
    }

    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base("LogEventRequest") { }
        public LogEventRequest SetEventKey(string v) => Set("eventKey", v);
        public LogEventRequest SetEventAttribute(string key, string v) => Set(key, v);
        public LogEventRequest SetEventAttribute(string key, long v) => Set(key, v);
    }

    public class LogChallengeEventRequest : GSTypedRequest<LogChallengeEventRequest, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest() : base("LogChallengeEventRequest") { }
        public LogChallengeEventRequest SetEventKey(string v) => Set("eventKey", v);
        public LogChallengeEventRequest SetEventAttribute(string key, string v) => Set(key, v);
        public LogChallengeEventRequest SetEventAttribute(string key, long v) => Set(key, v);
    }

    public class GetPropertyRequest : GSTypedRequest<GetPropertyRequest, GetPropertyResponse>
    {
        public GetPropertyRequest() : base("GetPropertyRequest") { }
        public GetPropertyRequest SetPropertyShortCode(string v) => Set("propertyShortCode", v);
    }

    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest() : base("AroundMeLeaderboardRequest") { }
        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string v) => Set("leaderboardShortCode", v);
        public AroundMeLeaderboardRequest SetEntryCount(long v) => Set("entryCount", v);
    }

    public class SocialLeaderboardDataRequest : GSTypedRequest<SocialLeaderboardDataRequest, LeaderboardDataResponse>
    {
        public SocialLeaderboardDataRequest() : base("SocialLeaderboardDataRequest") { }
        public SocialLeaderboardDataRequest SetLeaderboardShortCode(string v) => Set("leaderboardShortCode", v);
        public SocialLeaderboardDataRequest SetEntryCount(long v) => Set("entryCount", v);
    }

    public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
    {
        public GetLeaderboardEntriesRequest() : base("GetLeaderboardEntriesRequest") { }
        public GetLeaderboardEntriesRequest SetLeaderboards(List<string> v) => Set("leaderboards", v);
        public GetLeaderboardEntriesRequest SetPlayer(string v) => Set("player", v);
    }

    public class LeaderboardsEntriesRequest : GSTypedRequest<LeaderboardsEntriesRequest, LeaderboardsEntriesResponse>
    {
        public LeaderboardsEntriesRequest() : base("LeaderboardsEntriesRequest") { }
        public LeaderboardsEntriesRequest SetLeaderboards(List<string> v) => Set("leaderboards", v);
    }

    public class CreateChallengeRequest : GSTypedRequest<CreateChallengeRequest, CreateChallengeResponse>
    {
        public CreateChallengeRequest() : base("CreateChallengeRequest") { }
        public CreateChallengeRequest SetChallengeShortCode(string v) => Set("challengeShortCode", v);
        public CreateChallengeRequest SetAccessType(string v) => Set("accessType", v);
        public CreateChallengeRequest SetEndTime(DateTime v) => Set("endTime", v);
        public CreateChallengeRequest SetUsersToChallenge(List<string> v) => Set("usersToChallenge", v);
    }

    public class AcceptChallengeRequest : GSTypedRequest<AcceptChallengeRequest, AcceptChallengeResponse>
    {
        public AcceptChallengeRequest() : base("AcceptChallengeRequest") { }
        public AcceptChallengeRequest SetChallengeInstanceId(string v) => Set("challengeInstanceId", v);
        public AcceptChallengeRequest SetMessage(string v) => Set("message", v);
    }

    public class DeclineChallengeRequest : GSTypedRequest<DeclineChallengeRequest, DeclineChallengeResponse>
    {
        public DeclineChallengeRequest() : base("DeclineChallengeRequest") { }
        public DeclineChallengeRequest SetChallengeInstanceId(string v) => Set("challengeInstanceId", v);
    }

    public class ListChallengeRequest : GSTypedRequest<ListChallengeRequest, ListChallengeResponse>
    {
        public ListChallengeRequest() : base("ListChallengeRequest") { }
        public ListChallengeRequest SetShortCode(string v) => Set("shortCode", v);
        public ListChallengeRequest SetState(string v) => Set("state", v);
        public ListChallengeRequest SetEntryCount(long v) => Set("entryCount", v);
    }
}
