/*
 * Custom message type and channel IDs built from the offset 5000: the channel is 5000 and the
 * messages are 5001 to 5006, cast into the game's NetworkChannel and Messages enums.
 */
using UnityEngine;

namespace RTCPNetImprovements
{
    public static class RNetworkMessages
    {
        private const int rOffset = 5000;
        public const NetworkChannel channel = (NetworkChannel)rOffset;

        public const Messages R_DestroyBlock = (Messages)(rOffset + 1);
        public const Messages R_CreateBlock = (Messages)(rOffset + 2);
        public const Messages R_PaintBlock = (Messages)(rOffset + 3);
        public const Messages R_UpdateBlock = (Messages)(rOffset + 4);
        public const Messages R_UpdateCharacterSettings = (Messages)(rOffset + 5);
        public const Messages R_DisconnectReason = (Messages)(rOffset + 6);
    }
}
