/*
 * Stand-in for the game's own assembly (global namespace): only the members that src/ calls, plus
 * the few that the host's part needs to set the world up. Raft_Network.RPC stands in for the Steam
 * P2P send: it sends nothing and keeps each call in order.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Game types here are mostly plain fields, and the world lives in static members that persist
/// until something resets them. Item and colour lookups scan public lists and give null when
/// nothing matches, as does a missing prefab type. Object and behaviour indices come from static
/// counters that give 1 on their first call. Each RPC call is only appended to `sent`.
/// GetPlacedBlocks returns a copy of a private list that only reflection can replace.
/// </summary>
[Serializable]
public class Message
{
    public Message(Messages type)
    {
        this.Type = type;
    }

    public Messages Type;
}

public enum Messages
{
}

public enum NetworkChannel
{
}

public enum Target
{
    Other,
    All
}

public enum DPS
{
    Default,
    Horizontal,
    Vertical
}

public enum NetworkType
{
    None,
    Passive
}

public static class ComponentManager<T>
{
    public static T Value;
}

public static class SingletonGeneric<T>
{
    public static T Singleton;
}

public class GameManager
{
    public Transform lockedPivot;
}

public class Raft_Network : MonoBehaviour
{
    public static bool IsHost;

    public Dictionary<CSteamID, Network_Player> remoteUsers = new Dictionary<CSteamID, Network_Player>();

    public Network_Player localPlayer;

    public readonly List<(Message message, Target target, EP2PSend sendType, NetworkChannel channel)> sent = new List<(Message, Target, EP2PSend, NetworkChannel)>();

    public Network_Player GetLocalPlayer()
    {
        return this.localPlayer;
    }

    public void RPC(Message message, Target target, EP2PSend sendType, NetworkChannel channel)
    {
        this.sent.Add((message, target, sendType, channel));
    }
}

public class Network_Player : MonoBehaviour
{
    public CSteamID steamID;
    public RGD_Settings_Character characterSettings;
    public TextMesh playerNameTextMesh;
}

[Serializable]
public class RGD_Settings_Character
{
    public string Name;
}

public class Item_Base
{
    public int UniqueIndex;
    public string UniqueName;
    public BuildableSettings settings_buildable = new BuildableSettings();
}

public class BuildableSettings
{
    public Dictionary<DPS, Block> prefabs = new Dictionary<DPS, Block>();

    public Block GetBlockPrefab(DPS dpsType)
    {
        Block prefab;
        this.prefabs.TryGetValue(dpsType, out prefab);
        return prefab;
    }
}

public static class ItemManager
{
    public static readonly List<Item_Base> items = new List<Item_Base>();

    public static Item_Base GetItemByIndex(int uniqueIndex)
    {
        return items.Find((Item_Base item) => { return item.UniqueIndex == uniqueIndex; });
    }
}

public class NetworkedIDBehaviour : MonoBehaviour
{
    public uint ObjectIndex;
}

public class NetworkedBehaviour : NetworkedIDBehaviour
{
    public uint BehaviourIndex;
}

public class Block : MonoBehaviour
{
    public uint ObjectIndex;
    public Item_Base buildableItem;
    public NetworkType networkType;
    public bool hasBeenPlaced;
    public NetworkedBehaviour networkedBehaviour;
    public NetworkedIDBehaviour networkedIDBehaviour;

    public bool collidersOn;
    public SO_ColorValue primaryColor, secondaryColor;
    public int paintSide;
    public uint patternIndex;

    public void SetOnOffColliderState(bool state)
    {
        this.collidersOn = state;
    }

    public void SetInstanceColorAndPattern(SO_ColorValue primaryColor, SO_ColorValue secondaryColor, int paintSide, uint patternIndex)
    {
        this.primaryColor = primaryColor;
        this.secondaryColor = secondaryColor;
        this.paintSide = paintSide;
        this.patternIndex = patternIndex;
    }
}

public static class BlockCreator
{
    private static List<Block> placedBlocks = new List<Block>();

    public static int FoundationCount;
    public static float MaxHeight;
    public static int FloorCount;

    public static List<Block> GetPlacedBlocks()
    {
        return new List<Block>(placedBlocks);
    }
}

public static class SaveAndLoad
{
    private static uint lastObjectIndex;

    public static uint GetUniqueObjectIndex()
    {
        return ++lastObjectIndex;
    }
}

public static class NetworkUpdateManager
{
    private static uint lastBehaviourIndex;

    public static readonly Dictionary<uint, NetworkedBehaviour> behaviours = new Dictionary<uint, NetworkedBehaviour>();

    public static uint GetUniqueBehaviourIndex()
    {
        return ++lastBehaviourIndex;
    }

    public static void AddBehaviour(NetworkedBehaviour behaviour)
    {
        behaviours[behaviour.BehaviourIndex] = behaviour;
    }

    public static void RemoveBehaviour(NetworkedBehaviour behaviour)
    {
        behaviours.Remove(behaviour.BehaviourIndex);
    }
}

public class SO_ColorValue
{
    public uint uniqueColorIndex;
}

public static class ColorPicker
{
    public static readonly List<SO_ColorValue> colors = new List<SO_ColorValue>();

    public static SO_ColorValue GetColorFromUniqueIndex(uint uniqueIndex)
    {
        return colors.Find((SO_ColorValue color) => { return color.uniqueColorIndex == uniqueIndex; });
    }
}
