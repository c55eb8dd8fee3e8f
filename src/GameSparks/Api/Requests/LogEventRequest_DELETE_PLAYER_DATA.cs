/*
 * Builds a log-event request tagged with the DELETE_PLAYER_DATA event key and turns the server's
 * reply into a LogEventResponse.
 */
using GameSparks;
using GameSparks.RT;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_PLAYER_DATA : GSTypedRequest<LogEventRequest_DELETE_PLAYER_DATA,GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_DELETE_PLAYER_DATA() : base("LogEventRequest")
		{
			// Set in the constructor, so each new instance already carries this event key.
			request.AddString("eventKey", "DELETE_PLAYER_DATA");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}}
}
