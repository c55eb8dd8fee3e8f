// Stand-in for the GameSparks SDK's responses (GameSparks.Api.Responses); not the SDK.
// Each reads the fields the game uses from the backend's answer.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }
        public string UserId => response.GetString("userId");
        public string DisplayName => response.GetString("displayName");
    }

    public class EndSessionResponse : GSTypedResponse { public EndSessionResponse(GSData data) : base(data) { } }
    public class ChangeUserDetailsResponse : GSTypedResponse { public ChangeUserDetailsResponse(GSData data) : base(data) { } }
    public class LogEventResponse : GSTypedResponse { public LogEventResponse(GSData data) : base(data) { } }
    public class LogChallengeEventResponse : GSTypedResponse { public LogChallengeEventResponse(GSData data) : base(data) { } }
    public class GetLeaderboardEntriesResponse : GSTypedResponse { public GetLeaderboardEntriesResponse(GSData data) : base(data) { } }
    public class LeaderboardsEntriesResponse : GSTypedResponse { public LeaderboardsEntriesResponse(GSData data) : base(data) { } }

    public class AcceptChallengeResponse : GSTypedResponse
    {
        public AcceptChallengeResponse(GSData data) : base(data) { }
    }

    public class DeclineChallengeResponse : GSTypedResponse
    {
        public DeclineChallengeResponse(GSData data) : base(data) { }
    }

    public class CreateChallengeResponse : GSTypedResponse
    {
        public CreateChallengeResponse(GSData data) : base(data) { }
        public string ChallengeInstanceId => response.GetString("challengeInstanceId");
    }

    public class GetPropertyResponse : GSTypedResponse
    {
        public GetPropertyResponse(GSData data) : base(data) { }
        public GSData Property => response.GetGSData("property");
    }

    public class ListGameFriendsResponse : GSTypedResponse
    {
        public ListGameFriendsResponse(GSData data) : base(data) { }
        public List<_Player> Friends => (response.GetGSDataList("friends") ?? new List<GSData>()).Select(d => new _Player(d)).ToList();

        public class _Player
        {
            public _Player(GSData data) { BaseData = data; }
            public GSData BaseData { get; }
        }
    }

    /// <summary>Entries of a leaderboard (top N, social, around the player).</summary>
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }
        public List<_LeaderboardData> Data => (response.GetGSDataList("data") ?? new List<GSData>()).Select(d => new _LeaderboardData(d)).ToList();

        public class _LeaderboardData
        {
            public _LeaderboardData(GSData data) { JSONData = data; }
            /// <summary>The whole entry, including the leaderboard's own fields (EXP, SCORE, TIME...).</summary>
            public GSData JSONData { get; }
            public long? Rank => JSONData.GetLong("rank");
            public string UserName => JSONData.GetString("userName");
            public string UserId => JSONData.GetString("userId");
            public GSData ExternalIds => JSONData.GetGSData("externalIds") ?? new GSData();
        }
    }

    public class AroundMeLeaderboardResponse : LeaderboardDataResponse { public AroundMeLeaderboardResponse(GSData data) : base(data) { } }

    public class ListChallengeResponse : GSTypedResponse
    {
        public ListChallengeResponse(GSData data) : base(data) { }
        public List<_Challenge> ChallengeInstances => (response.GetGSDataList("challengeInstances") ?? new List<GSData>()).Select(d => new _Challenge(d)).ToList();

        public class _PlayerDetail
        {
            public _PlayerDetail(GSData data) { BaseData = data; }
            public GSData BaseData { get; }
            public string Id => BaseData.GetString("id");
            public string Name => BaseData.GetString("name");
            public GSData ExternalIds => BaseData.GetGSData("externalIds") ?? new GSData();
        }

        public class _Challenge
        {
            public _Challenge(GSData data) { BaseData = data; }
            public GSData BaseData { get; }
            List<_PlayerDetail> Players(string key) => (BaseData.GetGSDataList(key) ?? new List<GSData>()).Select(d => new _PlayerDetail(d)).ToList();
            public string ChallengeId => BaseData.GetString("challengeId");
            public _PlayerDetail Challenger => new _PlayerDetail(BaseData.GetGSData("challenger") ?? new GSData());
            public List<_PlayerDetail> Challenged => Players("challenged");
            /// <summary>The id of the player whose turn it is.</summary>
            public string NextPlayer => BaseData.GetString("nextPlayer");
            public DateTime? EndDate => BaseData.GetDate("endDate");
            public GSData ScriptData => BaseData.GetGSData("scriptData") ?? new GSData();
        }
    }
}
