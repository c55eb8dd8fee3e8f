using GameSparks;
using GameSparks.RT;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_TOURNAMENT_LEADERBOARD : GSTypedRequest<LeaderboardDataRequest_TOURNAMENT_LEADERBOARD,GameSparks.Api.Responses.LeaderboardDataResponse_TOURNAMENT_LEADERBOARD>
	{
		public LeaderboardDataRequest_TOURNAMENT_LEADERBOARD() : base("LeaderboardDataRequest")
		{
			// The short code must match the server's leaderboard exactly.
			request.AddString("leaderboardShortCode", "TOURNAMENT_LEADERBOARD");
		}

		// Number of entries from the top of the board.
		public LeaderboardDataRequest_TOURNAMENT_LEADERBOARD SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LeaderboardDataResponse_TOURNAMENT_LEADERBOARD((GSData)response);
		}}
}

namespace GameSparks.Api.Responses{
	// The entries (Rank, UserName, UserId, JSONData with SCORE and TIME) are read from the reply's data
	// as for any leaderboard.
	public class LeaderboardDataResponse_TOURNAMENT_LEADERBOARD : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_TOURNAMENT_LEADERBOARD(GSData data) : base(data){}
	}
}
