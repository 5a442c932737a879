/*
 * Gives the entry points for block and character changes. Each method builds the matching message,
 * runs its Execute on this machine first, and then sends the same message reliably to all other
 * players on RNetworkMessages.channel, so every peer applies the same data. Block operations do
 * nothing unless this machine is host and the argument is non-null. The network and the local
 * player are looked up on first use and cached. The file also holds a SHA-512 hex helper.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Steamworks;
using UnityEngine;

namespace RTCPNetImprovements
{
    public static class RNetwork
    {
        private static Network_Player _server = null;

        private static Raft_Network _network = null;

        public static Raft_Network network
        {
            get
            {
                // Uses Unity's object-to-bool test, so the value is fetched again from
                // ComponentManager while it is missing or destroyed.
                if (!_network)
                {
                    _network = ComponentManager<Raft_Network>.Value;
                }

                return _network;
            }
        }

        public static Network_Player server
        {
            get
            {
                // Cached after the first non-null result; GetLocalPlayer is called only while the
                // cached value is null.
                if (_server == null)
                {
                    _server = network.GetLocalPlayer();
                }
                return _server;
            }
        }

        public static void DestroyBlock(Block block)
        {
            if (network == null)
            {
                return;
            }
            if (block == null || !Raft_Network.IsHost)
            {
                return;
            }

            RMessage_DestroyBlock message = new RMessage_DestroyBlock(RNetworkMessages.R_DestroyBlock, block.ObjectIndex);
            message.Execute();
            network.RPC(message, Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel);
        }

        public static void PaintBlock(Block block, SO_ColorValue primaryColor, SO_ColorValue secondaryColor, int paintSide, uint patternIndex)
        {
            if (network == null)
            {
                return;
            }
            if (block == null || !Raft_Network.IsHost)
            {
                return;
            }

            // Colors are sent as their uniqueColorIndex values and turned back into SO_ColorValue
            // in Execute.
            RMessage_PaintBlock message = new RMessage_PaintBlock(RNetworkMessages.R_PaintBlock, block.ObjectIndex, primaryColor.uniqueColorIndex, secondaryColor.uniqueColorIndex, paintSide, patternIndex);
            message.Execute();
            network.RPC(message, Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel);
        }

        public static Block CreateBlock(Item_Base item, Vector3 localPosition, Vector3 localEuler, DPS dpsType)
        {
            if (network == null)
            {
                return null;
            }
            if (item == null || !Raft_Network.IsHost)
            {
                return null;
            }

            // All three indexes are assigned here instead of left at zero. CreateBlock then keeps
            // them, and the message that is sent carries the same values the host used.
            uint blockObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
            uint networkedObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
            uint networkedBehaviourIndex = NetworkUpdateManager.GetUniqueBehaviourIndex();

            RMessage_CreateBlock message = new RMessage_CreateBlock(
                RNetworkMessages.R_CreateBlock,
                item.UniqueIndex,
                blockObjectIndex,
                networkedObjectIndex,
                networkedBehaviourIndex,
                localPosition,
                localEuler,
                dpsType);

            var block = message.Execute();

            network.RPC(message, Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel);

            return block;
        }

        public static void UpdateBlock(Block block, Vector3 position, Vector3 rotation, bool local = false)
        {
            if (network == null)
            {
                return;
            }
            if (block == null || !Raft_Network.IsHost)
            {
                return;
            }

            RMessage_UpdateBlock message = new RMessage_UpdateBlock(RNetworkMessages.R_UpdateBlock, block.ObjectIndex, position, rotation, local);
            message.Execute();
            network.RPC(message, Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel);
        }

        /// <summary>
        /// Same as UpdateBlock, but the values are applied relative to the block's parent.
        /// </summary>
        public static void UpdateBlockLocal(Block block, Vector3 position, Vector3 rotation)
        {
            UpdateBlock(block, position, rotation, true);
        }

        /// <summary>
        /// There is no host check here, unlike the block methods.
        /// </summary>
        public static void UpdateCharacterSettings(Network_Player player, RGD_Settings_Character settings)
        {
            if (network == null)
            {
                return;
            }

            RMessage_UpdateCharacterSettings message = new RMessage_UpdateCharacterSettings(RNetworkMessages.R_UpdateCharacterSettings, player.steamID, settings);

            message.Execute();

            network.RPC(message, Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel);
        }

        /// <summary>
        /// Hashes the whole array into 64 bytes and returns 128 upper-case hex characters.
        /// BitConverter writes pairs such as "0A-FF", and the dashes are removed.
        /// </summary>
        public static string CalculateSHA512FromBytes(byte[] bytes)
        {
            using (SHA512 sha512 = SHA512.Create())
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                var hash = sha512.ComputeHash(memoryStream);
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToUpperInvariant();
            }            
        }
    }
}
