/*
 * The library's example: it does the host game's part on the stand-ins (a locked pivot, two items
 * with prefabs, two colours, the network as host with a local and a remote player), then calls each
 * entry point of RNetwork and prints what the block or player holds and what the network sent.
 */
using System;
using Steamworks;
using UnityEngine;

namespace RTCPNetImprovements.Example
{
    public static class Program
    {
        private static Raft_Network network;

        public static void Main()
        {
            // Blocks are parented to this locked pivot and placed relative to it, so a position of
            // (0, 0, 0) lands at (10, 1, -4).
            Transform pivot = new GameObject().transform;
            pivot.position = new Vector3(10, 1, -4);
            SingletonGeneric<GameManager>.Singleton = new GameManager { lockedPivot = pivot };
            Item_Base foundation = NewItem(1, "Block_Foundation_Wood");
            Item_Base wall = NewItem(2, "Block_Wall_Wood");
            SO_ColorValue red = new SO_ColorValue { uniqueColorIndex = 7 };
            SO_ColorValue blue = new SO_ColorValue { uniqueColorIndex = 8 };
            // PaintBlock looks colours up here by uniqueColorIndex, so a colour missing from this
            // list cannot be applied.
            ColorPicker.colors.AddRange(new[] { red, blue });
            network = new GameObject().AddComponent<Raft_Network>();
            network.localPlayer = NewPlayer(100);
            Network_Player remote = NewPlayer(200);
            // Remote users are keyed by Steam ID, and settings for an ID not in this map change no
            // player.
            network.remoteUsers[remote.steamID] = remote;
            // The entry points read the network from here. IsHost must be true, or CreateBlock
            // places and sends nothing.
            ComponentManager<Raft_Network>.Value = network;
            Raft_Network.IsHost = true;

            Block floor = RNetwork.CreateBlock(foundation, new Vector3(0, 0, 0), new Vector3(0, 0, 0), DPS.Default);
            Print("CreateBlock foundation", floor);
            // Relative to the pivot, the wall lands at (10, 3.5, -3) with euler (0, 90, 0).
            Block side = RNetwork.CreateBlock(wall, new Vector3(0, 2.5f, 1), new Vector3(0, 90, 0), DPS.Default);
            Print("CreateBlock wall", side);
            Console.WriteLine("  FoundationCount " + BlockCreator.FoundationCount + ", MaxHeight " + BlockCreator.MaxHeight + ", FloorCount " + BlockCreator.FloorCount);
            // Red becomes the primary colour and blue the secondary, with side 1 and pattern 3, so
            // Print shows "colours 7/8 side 1 pattern 3".
            RNetwork.PaintBlock(side, red, blue, 1, 3u);
            Print("PaintBlock wall", side);
            // UpdateBlock takes a world position, so the foundation ends at (5, 0, 5) wherever the
            // pivot sits.
            RNetwork.UpdateBlock(floor, new Vector3(5, 0, 5), new Vector3(0, 45, 0));
            Print("UpdateBlock foundation", floor);
            // UpdateBlockLocal is relative to the pivot, so (2, 0, 0) puts the wall at (12, 1,
            // -4).
            RNetwork.UpdateBlockLocal(side, new Vector3(2, 0, 0), new Vector3(0, 180, 0));
            Print("UpdateBlockLocal wall", side);
            // The floor is deactivated and destroyed, yet the Print below can still read its
            // fields.
            RNetwork.DestroyBlock(floor);
            Print("DestroyBlock foundation", floor);
            Console.WriteLine("  placed blocks " + BlockCreator.GetPlacedBlocks().Count + ", registered behaviours " + NetworkUpdateManager.behaviours.Count);
            // Sets the remote player's settings and writes "Ada" into its name text, which the
            // next lines print.
            RNetwork.UpdateCharacterSettings(remote, new RGD_Settings_Character { Name = "Ada" });
            Print("UpdateCharacterSettings remote", null);
            Console.WriteLine("  remote player's name text: " + remote.playerNameTextMesh.text);
            // Sends a disconnect reason directly through RPC, to the other players, reliably, on
            // the library's channel.
            network.RPC(new RMessage_DisconnectReason(RNetworkMessages.R_DisconnectReason, "Host closed the raft"), Target.Other, EP2PSend.k_EP2PSendReliable, RNetworkMessages.channel);
            Print("RPC DisconnectReason", null);
            // Prints 128 upper-case hex digits, because SHA-512 gives 64 bytes.
            Console.WriteLine("SHA-512 of bytes 1 2 3: " + RNetwork.CalculateSHA512FromBytes(new byte[] { 1, 2, 3 }));
        }

        /// <summary>
        /// CreateBlock gives null for an item that is not in ItemManager or has no prefab for the
        /// asked DPS. Only DPS.Default gets a prefab here.
        /// </summary>
        private static Item_Base NewItem(int uniqueIndex, string uniqueName)
        {
            Item_Base item = new Item_Base { UniqueIndex = uniqueIndex, UniqueName = uniqueName };
            Block prefab = new GameObject().AddComponent<Block>();
            prefab.buildableItem = item;
            // CreateBlock's copy of this behaviour gets the indexes that the create message
            // carries and is registered with NetworkUpdateManager.
            prefab.networkedBehaviour = prefab.gameObject.AddComponent<NetworkedBehaviour>();
            item.settings_buildable.prefabs[DPS.Default] = prefab;
            ItemManager.items.Add(item);
            return item;
        }

        private static Network_Player NewPlayer(ulong steamID)
        {
            Network_Player player = new GameObject().AddComponent<Network_Player>();
            player.steamID = new CSteamID(steamID);
            player.playerNameTextMesh = player.gameObject.AddComponent<TextMesh>();
            return player;
        }

        /// <summary>
        /// Reads the newest sent message, so every call before a Print must have sent one; with an
        /// empty list the read throws.
        /// </summary>
        private static void Print(string call, Block block)
        {
            Console.WriteLine(call);
            if (block != null)
            {
                Console.WriteLine("  block " + block.ObjectIndex + " at " + block.transform.position + ", euler " + block.transform.rotation.eulerAngles + ", placed " + block.hasBeenPlaced + ", active " + block.gameObject.activeSelf + ", networked " + block.networkedBehaviour.ObjectIndex + "/" + block.networkedBehaviour.BehaviourIndex + ", colours " + block.primaryColor?.uniqueColorIndex + "/" + block.secondaryColor?.uniqueColorIndex + " side " + block.paintSide + " pattern " + block.patternIndex);
            }
            var sent = network.sent[network.sent.Count - 1];
            Console.WriteLine("  sent #" + network.sent.Count + ": " + sent.message.GetType().Name + " type " + (int)sent.message.Type + " to " + sent.target + ", " + sent.sendType + ", channel " + (int)sent.channel);
        }
    }
}
