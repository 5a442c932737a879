/*
 * Stand-in for Steam's wrapper (Steamworks), which the game supplies: the Steam ID and the P2P send
 * types that src/ uses.
 */
namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong steamID)
        {
            this.m_SteamID = steamID;
        }
    }

    public enum EP2PSend
    {
        k_EP2PSendUnreliable,
        k_EP2PSendReliable
    }
}
