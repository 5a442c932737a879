/*
 * Copies a player's character settings onto that player's remote Network_Player and updates the
 * name text shown for them. Execute does nothing when the Steam ID in s is not among the network's
 * remote users.
 */
using System;
using Steamworks;

namespace RTCPNetImprovements
{
    [Serializable]
    public class RMessage_UpdateCharacterSettings : Message
    {
        public RMessage_UpdateCharacterSettings(Messages type, CSteamID steamid, RGD_Settings_Character settings)
            : base(type)
        {
            this.characterSettings = settings;
            // Stores the raw 64-bit Steam ID so Execute can rebuild a CSteamID from it.
            this.s = steamid.m_SteamID;
        }

        public RGD_Settings_Character characterSettings;

        public ulong s;

        public void Execute()
        {
            if (RNetwork.network.remoteUsers.ContainsKey(new CSteamID(this.s)))
            {
                Network_Player networkPlayer = RNetwork.network.remoteUsers[new CSteamID(this.s)];
                networkPlayer.characterSettings = this.characterSettings;
                networkPlayer.playerNameTextMesh.text = this.characterSettings.Name;
            }
        }
    }
}
