// Stand-in for the GameSparks SDK's challenge messages (GameSparks.Api.Messages); not the SDK.
// The backend keeps each player's messages in its store; GS.TickStandIn hands the signed-in
// player's ones to the static Listener of their type.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage
    {
        protected GSMessage(GSData data) { BaseData = data; }
        public GSData BaseData { get; }

        internal static void ResetListeners()
        {
            ChallengeIssuedMessage.Listener = null; ChallengeWonMessage.Listener = null;
            ChallengeLostMessage.Listener = null; ChallengeDrawnMessage.Listener = null;
        }

        internal static void Deliver(GSData m)
        {
            switch (m.GetString("@class"))
            {
                case ".ChallengeIssuedMessage": ChallengeIssuedMessage.Listener?.Invoke(new ChallengeIssuedMessage(m)); break;
                case ".ChallengeWonMessage": ChallengeWonMessage.Listener?.Invoke(new ChallengeWonMessage(m)); break;
                case ".ChallengeLostMessage": ChallengeLostMessage.Listener?.Invoke(new ChallengeLostMessage(m)); break;
                case ".ChallengeDrawnMessage": ChallengeDrawnMessage.Listener?.Invoke(new ChallengeDrawnMessage(m)); break;
            }
        }
    }

    public class ChallengeIssuedMessage : GSMessage
    {
        public static Action<ChallengeIssuedMessage> Listener;
        public ChallengeIssuedMessage(GSData data) : base(data) { }
        public string Who => BaseData.GetString("who");
    }

    public class ChallengeWonMessage : GSMessage
    {
        public static Action<ChallengeWonMessage> Listener;
        public ChallengeWonMessage(GSData data) : base(data) { }
    }

    public class ChallengeLostMessage : GSMessage
    {
        public static Action<ChallengeLostMessage> Listener;
        public ChallengeLostMessage(GSData data) : base(data) { }
        public string WinnerName => BaseData.GetString("winnerName");
    }

    public class ChallengeDrawnMessage : GSMessage
    {
        public static Action<ChallengeDrawnMessage> Listener;
        public ChallengeDrawnMessage(GSData data) : base(data) { }
    }
}
