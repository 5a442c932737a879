/*
 * Tests RNetwork's block calls on the world that HostWorld builds. CreateBlock, DestroyBlock,
 * PaintBlock and UpdateBlock must each change the block here and send one reliable message to the
 * other players. A create message replayed with Execute after BecomePeer must build a matching
 * block on a peer. Messages naming index 999, which no block holds, must change nothing, and zero
 * indexes must be replaced by fresh ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace RTCPNetImprovements.Tests
{
    public class BlockTests : HostWorld
    {
        private static readonly Vector3 zero = new Vector3(0, 0, 0);

        [Fact]
        public void CreateBlockPlacesItHereAndAPeerMakesTheSameBlock()
        {
            // Relative to the pivot, (10, 1, -4) + (1, 2, 3) gives the world position (11, 3, -1).
            // The pivot is unturned, so the angles stay (0, 90, 0).
            Block block = RNetwork.CreateBlock(this.foundation, new Vector3(1, 2, 3), new Vector3(0, 90, 0), DPS.Default);

            Assert.Same(this.pivot, block.transform.parent);
            Assert.Equal(new Vector3(11, 3, -1), block.transform.position);
            Assert.Equal(new Vector3(0, 90, 0), block.transform.rotation.eulerAngles);
            Assert.Equal(new[] { block }, BlockCreator.GetPlacedBlocks());
            Assert.True(block.hasBeenPlaced && block.collidersOn);
            // SentOnce requires exactly one message of this type, sent reliably to the other
            // players on the library's channel.
            RMessage_CreateBlock message = Assert.IsType<RMessage_CreateBlock>(this.SentOnce(RNetworkMessages.R_CreateBlock));
            Assert.Equal(message.blockObjectIndex, block.ObjectIndex);
            Assert.Equal((message.networkedObjectIndex, message.networkedBehaviourIndex), (block.networkedBehaviour.ObjectIndex, block.networkedBehaviour.BehaviourIndex));
            Assert.Same(block.networkedBehaviour, NetworkUpdateManager.behaviours[message.networkedBehaviourIndex]);

            // Turns this machine into a peer with no placed blocks or registered behaviours, so
            // Execute rebuilds the block as a receiving peer would.
            this.BecomePeer();
            Block peerBlock = message.Execute();

            // The peer gets a new behaviour object, but it carries the same indexes and is
            // registered under the same behaviour index.
            Assert.NotSame(block.networkedBehaviour, peerBlock.networkedBehaviour);
            Assert.Equal(new[] { peerBlock }, BlockCreator.GetPlacedBlocks());
            Assert.Equal((block.transform.position, block.ObjectIndex), (peerBlock.transform.position, peerBlock.ObjectIndex));
            Assert.Equal((message.networkedObjectIndex, message.networkedBehaviourIndex), (peerBlock.networkedBehaviour.ObjectIndex, peerBlock.networkedBehaviour.BehaviourIndex));
            Assert.Same(peerBlock.networkedBehaviour, NetworkUpdateManager.behaviours[message.networkedBehaviourIndex]);

            // With the pivot turned 30 degrees, replaying still gives local angles of (0, 90, 0),
            // because the message's rotation is applied relative to the pivot.
            this.pivot.localRotation = Quaternion.Euler(new Vector3(0, 30, 0));
            Assert.Equal(new Vector3(0, 90, 0), message.Execute().transform.localRotation.eulerAngles);
        }

        [Fact]
        public void CreateBlockGivesZeroIndexesFreshOnes()
        {
            // Indexes of 0 in the message are replaced by fresh ones from the index counters, and
            // nothing is registered under 0.
            Block block = new RMessage_CreateBlock(RNetworkMessages.R_CreateBlock, this.foundation.UniqueIndex, 0, 0, 0, zero, zero, DPS.Default).Execute();

            Assert.NotEqual(0u, block.ObjectIndex);
            Assert.NotEqual(0u, block.networkedBehaviour.ObjectIndex);
            Assert.Same(block.networkedBehaviour, NetworkUpdateManager.behaviours[block.networkedBehaviour.BehaviourIndex]);
            Assert.False(NetworkUpdateManager.behaviours.ContainsKey(0));
        }

        [Fact]
        public void CreateBlockCountsFoundationsAndFloorsAndGivesPassiveIDs()
        {
            // A foundation at height 2.5 gives one foundation, a MaxHeight of 2.5 and a FloorCount
            // of 2.
            RNetwork.CreateBlock(this.foundation, new Vector3(0, 2.5f, 0), zero, DPS.Default);
            Assert.Equal((1, 2.5f, 2), (BlockCreator.FoundationCount, BlockCreator.MaxHeight, BlockCreator.FloorCount));

            // The Passive wall leaves the counters alone, and its networked ID behaviour takes the
            // block's object index.
            Block wall = RNetwork.CreateBlock(this.wall, new Vector3(0, 1, 0), zero, DPS.Default);
            Assert.Equal((1, 2.5f, 2), (BlockCreator.FoundationCount, BlockCreator.MaxHeight, BlockCreator.FloorCount));
            Assert.Equal(wall.ObjectIndex, wall.networkedIDBehaviour.ObjectIndex);
        }

        [Fact]
        public void CreateBlockNeedsHostAndItem()
        {
            // A null item, and then a machine that is not host, both give null, with nothing
            // placed or sent.
            Assert.Null(RNetwork.CreateBlock(null, zero, zero, DPS.Default));
            Raft_Network.IsHost = false;
            Assert.Null(RNetwork.CreateBlock(this.foundation, zero, zero, DPS.Default));

            Assert.Empty(this.network.sent);
            Assert.Empty(BlockCreator.GetPlacedBlocks());
        }

        [Fact]
        public void CreateBlockWithUnknownItemOrNoPrefabPlacesNothing()
        {
            // Index 99 is not in ItemManager, and the foundation has no Vertical prefab.
            Assert.Null(RNetwork.CreateBlock(new Item_Base { UniqueIndex = 99 }, zero, zero, DPS.Default));
            Assert.Null(RNetwork.CreateBlock(this.foundation, zero, zero, DPS.Vertical));

            Assert.Empty(BlockCreator.GetPlacedBlocks());
            Assert.Equal(0, BlockCreator.FoundationCount);
        }

        [Fact]
        public void DestroyBlockRemovesOnlyThatBlock()
        {
            Block block = RNetwork.CreateBlock(this.foundation, zero, zero, DPS.Default);
            Block other = RNetwork.CreateBlock(this.foundation, zero, zero, DPS.Default);
            // No block has object index 999, so this destroy message removes nothing.
            new RMessage_DestroyBlock(RNetworkMessages.R_DestroyBlock, 999).Execute();
            Assert.Equal(new[] { block, other }, BlockCreator.GetPlacedBlocks());
            this.network.sent.Clear();

            RNetwork.DestroyBlock(block);

            Assert.False(block.gameObject.activeSelf);
            Assert.False((bool)block);
            Assert.Equal(new[] { other }, BlockCreator.GetPlacedBlocks());
            Assert.Equal(new[] { other.networkedBehaviour }, NetworkUpdateManager.behaviours.Values);
            this.SentOnce(RNetworkMessages.R_DestroyBlock);
        }

        [Fact]
        public void PaintBlockFindsColoursByIndex()
        {
            Block block = RNetwork.CreateBlock(this.foundation, zero, zero, DPS.Default);
            this.network.sent.Clear();

            // Fresh colour objects are passed in. The block gets the registered instances with the
            // same indexes, so index 8 gives blue and index 7 gives red.
            RNetwork.PaintBlock(block, new SO_ColorValue { uniqueColorIndex = 8 }, new SO_ColorValue { uniqueColorIndex = 7 }, 2, 5u);

            Assert.Same(this.blue, block.primaryColor);
            Assert.Same(this.red, block.secondaryColor);
            Assert.Equal((2, 5u), (block.paintSide, block.patternIndex));
            this.SentOnce(RNetworkMessages.R_PaintBlock);
        }

        [Fact]
        public void UpdateBlockMovesInWorldOrLocalSpace()
        {
            Block block = RNetwork.CreateBlock(this.foundation, new Vector3(1, 2, 3), zero, DPS.Default);
            this.network.sent.Clear();

            // Colliders are turned off first so that each update can be seen to turn them back on.
            block.SetOnOffColliderState(false);
            RNetwork.UpdateBlock(block, new Vector3(5, 5, 5), new Vector3(0, 45, 0));
            Assert.Equal((new Vector3(5, 5, 5), new Vector3(0, 45, 0), true), (block.transform.position, block.transform.rotation.eulerAngles, block.collidersOn));
            this.SentOnce(RNetworkMessages.R_UpdateBlock);

            block.SetOnOffColliderState(false);
            // Local (1, 0, 0) against the pivot at (10, 1, -4) gives the world position (11, 1,
            // -4).
            RNetwork.UpdateBlockLocal(block, new Vector3(1, 0, 0), new Vector3(0, 0, 30));
            Assert.Equal((new Vector3(11, 1, -4), new Vector3(0, 0, 30), true), (block.transform.position, block.transform.localRotation.eulerAngles, block.collidersOn));

            // An update for index 999 finds no block and moves nothing.
            new RMessage_UpdateBlock(RNetworkMessages.R_UpdateBlock, 999, zero, zero).Execute();
            Assert.Equal(new Vector3(11, 1, -4), block.transform.position);
        }
    }
}
