/*
 * A network message that carries a single reason string and has no Execute logic.
 */
using System;
using Steamworks;

namespace RTCPNetImprovements
{
    [Serializable]
    public class RMessage_DisconnectReason : Message
    {
        public RMessage_DisconnectReason(Messages type, string reason)
            : base(type)
        {
            this.reason = reason;
        }

        public string reason;
    }
}
