/*
 * Tests RNetwork's player and network calls on the host world. Character settings must reach a
 * known remote player even on a client, and an unknown Steam ID must change no player. The tested
 * entry points must do nothing once their network is destroyed, and a new network must then be
 * found. Hashes must come out as upper-case hex. The tests run one at a time because HostWorld
 * resets the game's static state.
 */
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RTCPNetImprovements.Tests
{
    public class NetworkTests : HostWorld
    {
        [Fact]
        public void UpdateCharacterSettingsReachesTheRemotePlayerEvenAsClient()
        {
            // The machine is not host, yet the settings still apply and are sent.
            Raft_Network.IsHost = false;
            RGD_Settings_Character settings = new RGD_Settings_Character { Name = "Ada" };

            RNetwork.UpdateCharacterSettings(this.remote, settings);

            Assert.Same(settings, this.remote.characterSettings);
            Assert.Equal("Ada", this.remote.playerNameTextMesh.text);
            this.SentOnce(RNetworkMessages.R_UpdateCharacterSettings);
        }

        [Fact]
        public void UpdateCharacterSettingsOfAnUnknownSteamIDChangesNoPlayer()
        {
            // No player has Steam ID 999, so the remote player keeps null settings and a null name
            // text.
            new RMessage_UpdateCharacterSettings(RNetworkMessages.R_UpdateCharacterSettings, new CSteamID(999), new RGD_Settings_Character { Name = "Ada" }).Execute();

            Assert.Null(this.remote.characterSettings);
            Assert.Null(this.remote.playerNameTextMesh.text);
        }

        [Fact]
        public void EntryPointsDoNothingWithoutNetworkAndLookItUpAgainOnceDestroyed()
        {
            Block block = RNetwork.CreateBlock(this.foundation, new Vector3(1, 2, 3), new Vector3(0, 0, 0), DPS.Default);
            Assert.Same(this.local, RNetwork.server);
            // Once the network is destroyed and unset, every entry point below returns without
            // changing state or sending.
            UnityEngine.Object.DestroyImmediate(this.network);
            ComponentManager<Raft_Network>.Value = null;

            Assert.Null(RNetwork.CreateBlock(this.foundation, new Vector3(0, 0, 0), new Vector3(0, 0, 0), DPS.Default));
            RNetwork.UpdateBlock(block, new Vector3(0, 0, 0), new Vector3(0, 0, 0));
            RNetwork.PaintBlock(block, this.red, this.blue, 1, 1u);
            RNetwork.DestroyBlock(block);
            RNetwork.UpdateCharacterSettings(this.remote, new RGD_Settings_Character { Name = "Ada" });

            Assert.Equal(new[] { block }, BlockCreator.GetPlacedBlocks());
            Assert.Equal((new Vector3(11, 3, -1), null), (block.transform.position, block.primaryColor));
            Assert.Null(this.remote.characterSettings);
            // Only the create message sent before the network was destroyed remains.
            Assert.Single(this.network.sent);

            // A new network set in ComponentManager is picked up in place of the destroyed one.
            Raft_Network other = new GameObject().AddComponent<Raft_Network>();
            ComponentManager<Raft_Network>.Value = other;
            Assert.Same(other, RNetwork.network);
        }

        [Fact]
        public void SHA512GivesUpperCaseHexWithoutDashes()
        {
            // These are the standard SHA-512 digests of "abc" and of empty input.
            Assert.Equal("DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F", RNetwork.CalculateSHA512FromBytes(System.Text.Encoding.ASCII.GetBytes("abc")));
            Assert.Equal("CF83E1357EEFB8BDF1542850D66D8007D620E4050B5715DC83F4A921D36CE9CE47D0D13C5D85F2B0FF8318D2877EEC2F63B931BD47417A81A538327AF927DA3E", RNetwork.CalculateSHA512FromBytes(new byte[0]));
        }
    }
}
