/*
 * The host game's part for the tests: a locked pivot away from the origin, a Foundation item whose
 * prefab has a networked behaviour, a Passive wall item whose prefab has a networked ID behaviour,
 * two colours, and a network as host with a local and a remote player. The game's state is static,
 * so each test starts from a fresh world.
 */
using System.Collections.Generic;
using HarmonyLib;
using Steamworks;
using UnityEngine;
using Xunit;

namespace RTCPNetImprovements.Tests
{
    public abstract class HostWorld
    {
        protected readonly Transform pivot = new GameObject().transform;
        protected readonly Item_Base foundation = new Item_Base { UniqueIndex = 1, UniqueName = "Block_Foundation_Wood" };
        protected readonly Item_Base wall = new Item_Base { UniqueIndex = 2, UniqueName = "Block_Wall_Wood" };
        protected readonly SO_ColorValue red = new SO_ColorValue { uniqueColorIndex = 7 };
        protected readonly SO_ColorValue blue = new SO_ColorValue { uniqueColorIndex = 8 };
        protected readonly Raft_Network network = new GameObject().AddComponent<Raft_Network>();
        protected readonly Network_Player local = NewPlayer(100);
        protected readonly Network_Player remote = NewPlayer(200);

        protected HostWorld()
        {
            if (ComponentManager<Raft_Network>.Value != null)
            {
                UnityEngine.Object.DestroyImmediate(ComponentManager<Raft_Network>.Value);
            }
            this.pivot.position = new Vector3(10, 1, -4);
            SingletonGeneric<GameManager>.Singleton = new GameManager { lockedPivot = this.pivot };
            Block foundationPrefab = NewPrefab(this.foundation);
            foundationPrefab.networkedBehaviour = foundationPrefab.gameObject.AddComponent<NetworkedBehaviour>();
            Block wallPrefab = NewPrefab(this.wall);
            wallPrefab.networkType = NetworkType.Passive;
            wallPrefab.networkedIDBehaviour = wallPrefab.gameObject.AddComponent<NetworkedIDBehaviour>();
            ItemManager.items.Clear();
            ItemManager.items.AddRange(new[] { this.foundation, this.wall });
            ColorPicker.colors.Clear();
            ColorPicker.colors.AddRange(new[] { this.red, this.blue });
            BlockCreator.FoundationCount = 0;
            BlockCreator.MaxHeight = 0;
            BlockCreator.FloorCount = 0;
            this.BecomePeer();
            Raft_Network.IsHost = true;
            this.network.localPlayer = this.local;
            this.network.remoteUsers[this.remote.steamID] = this.remote;
            ComponentManager<Raft_Network>.Value = this.network;
        }

        private static Network_Player NewPlayer(ulong steamID)
        {
            Network_Player player = new GameObject().AddComponent<Network_Player>();
            player.steamID = new CSteamID(steamID);
            player.playerNameTextMesh = player.gameObject.AddComponent<TextMesh>();
            return player;
        }

        private static Block NewPrefab(Item_Base item)
        {
            Block prefab = new GameObject().AddComponent<Block>();
            prefab.buildableItem = item;
            item.settings_buildable.prefabs[DPS.Default] = prefab;
            return prefab;
        }

        /// <summary>
        /// Leaves this machine as a peer that has placed and registered nothing.
        /// </summary>
        protected void BecomePeer()
        {
            Raft_Network.IsHost = false;
            Traverse.Create(typeof(BlockCreator)).Field("placedBlocks").SetValue(new List<Block>());
            NetworkUpdateManager.behaviours.Clear();
        }

        /// <summary>
        /// Asserts that exactly one message left, of that type, to the other players, reliably on
        /// the library's channel, and returns it.
        /// </summary>
        protected Message SentOnce(Messages type)
        {
            (Message message, Target target, EP2PSend sendType, NetworkChannel channel) sent = Assert.Single(this.network.sent);
            Assert.Equal((type, Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel), (sent.message.Type, sent.target, sent.sendType, sent.channel));
            return sent.message;
        }
    }
}
