/*
 * Defines the network message for spawning a building block and the code that builds that block.
 * The message stores the item index, object and network indexes, the local position and Euler
 * rotation, and the DPS type as plain fields. CreateBlock looks up the item's prefab for the DPS
 * type and instantiates it under the game's locked pivot. It then adds the block to BlockCreator's
 * placed list, fills in any missing indexes, updates the foundation and height counters, and marks
 * the block as placed. RNetwork runs Execute on the host first and then sends the same message to
 * the other players.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace RTCPNetImprovements
{
    [Serializable]
    public class RMessage_CreateBlock : Message
    {
        /// <summary>
        /// Any index argument may be zero; CreateBlock treats zero as unassigned and generates a
        /// fresh value.
        /// </summary>
        public RMessage_CreateBlock(Messages type, int buildableUniqueIndex, uint blockObjectIndex, uint networkedObjectIndex, uint networkedBehaviourIndex, Vector3 localPosition, Vector3 localEuler, DPS dpsType)
            : base(type)
        {
            this.uniqueBlockIndex = buildableUniqueIndex;
            this.blockObjectIndex = blockObjectIndex;
            this.LocalPosition = localPosition;
            this.LocalEuler = localEuler;
            this.dpsType = dpsType;
            this.networkedObjectIndex = networkedObjectIndex;
            this.networkedBehaviourIndex = networkedBehaviourIndex;
        }

        /// <summary>
        /// The position is kept as three floats, and LocalPosition converts them to and from a
        /// Vector3; rotation is stored the same way.
        /// </summary>
        public float posX = 0, posY = 0, posZ = 0;

        public float rotX = 0, rotY = 0, rotZ = 0;

        /// <summary>
        /// This is the item's UniqueIndex, which ItemManager.GetItemByIndex resolves back to the
        /// item.
        /// </summary>
        public int uniqueBlockIndex;
        public uint blockObjectIndex;
        public uint networkedObjectIndex;
        public uint networkedBehaviourIndex;
        public DPS dpsType;

        public Vector3 LocalPosition
        {
            get
            {
                return new Vector3
                {
                    x = this.posX,
                    y = this.posY,
                    z = this.posZ
                };
            }
            set
            {
                this.posX = value.x;
                this.posY = value.y;
                this.posZ = value.z;
            }
        }

        public Vector3 LocalEuler
        {
            get
            {
                return new Vector3
                {
                    x = this.rotX,
                    y = this.rotY,
                    z = this.rotZ
                };
            }
            set
            {
                this.rotX = value.x;
                this.rotY = value.y;
                this.rotZ = value.z;
            }
        }

        public Block Execute()
        {
            return CreateBlock();
        }
        /// <summary>
        /// Returns null and changes nothing if the item index is unknown or the item has no prefab
        /// for dpsType.
        /// </summary>
        public Block CreateBlock()
        {
            // note: placement checks should have already been done on the message sender's side.
            // should be done regardless of hostility, i.e. we assume host is "right" about whether or not it is hostile to any clients.

            Item_Base targetItem = ItemManager.GetItemByIndex(this.uniqueBlockIndex);
            if (targetItem == null)
            {
                return null;
            }

            Block prefab = targetItem.settings_buildable.GetBlockPrefab(this.dpsType);
            if (prefab == null)
            {
                return null;
            }

            // Instantiate reads the position argument in world space, so localPosition is set
            // right after parenting to place the block relative to the pivot.
            Block placementBlock = UnityEngine.Object.Instantiate<Block>(prefab, LocalPosition, prefab.transform.rotation, SingletonGeneric<GameManager>.Singleton.lockedPivot);
            placementBlock.transform.localPosition = LocalPosition;
            placementBlock.transform.localEulerAngles = LocalEuler;


            List<Block> placedBlocks = BlockCreator.GetPlacedBlocks();
            placedBlocks.Add(placementBlock);
            // Stores the list in BlockCreator's placedBlocks field by reflection, so the
            // ObjectIndex lookups in the update, paint and destroy messages can find this block.
            Traverse.Create(typeof(BlockCreator)).Field("placedBlocks").SetValue(placedBlocks);

            // Zero means the sender gave no index, so a new unique one is taken from SaveAndLoad.
            if (blockObjectIndex == 0)
            {
                blockObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
            }
            placementBlock.ObjectIndex = blockObjectIndex;

            if (placementBlock.networkedBehaviour != null)
            {
                if (networkedObjectIndex == 0)
                {
                    networkedObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
                }
                if (networkedBehaviourIndex == 0)
                {
                    networkedBehaviourIndex = NetworkUpdateManager.GetUniqueBehaviourIndex();
                }
                // The behaviour takes the message's indexes, so host and peers register it alike
                // with NetworkUpdateManager; RMessage_DestroyBlock removes it again.
                placementBlock.networkedBehaviour.ObjectIndex = networkedObjectIndex;
                placementBlock.networkedBehaviour.BehaviourIndex = networkedBehaviourIndex;
                NetworkUpdateManager.AddBehaviour(placementBlock.networkedBehaviour);
            }
            if (placementBlock.buildableItem.UniqueName.Contains("Foundation"))
            {
                BlockCreator.FoundationCount++;
            }

            placementBlock.transform.localPosition = LocalPosition;
            if (placementBlock.transform.localPosition.y > BlockCreator.MaxHeight)
            {
                BlockCreator.MaxHeight = placementBlock.transform.localPosition.y;
                // Worked example: a MaxHeight of 2.5 gives 2.5 / 1.21 ≈ 2.07, which truncates to a
                // FloorCount of 2.
                BlockCreator.FloorCount = Mathf.Clamp((int)(BlockCreator.MaxHeight / 1.21f), 0, int.MaxValue);
            }

            placementBlock.hasBeenPlaced = true;
            placementBlock.SetOnOffColliderState(true);
            // Passive blocks that have a networkedIDBehaviour get the same ObjectIndex on it.
            if (placementBlock.networkType == NetworkType.Passive && placementBlock.networkedIDBehaviour != null)
            {
                placementBlock.networkedIDBehaviour.ObjectIndex = placementBlock.ObjectIndex;
            }
            // DontRequireReceiver means blocks without an OnBlockPlaced handler raise no error.
            placementBlock.SendMessage("OnBlockPlaced", SendMessageOptions.DontRequireReceiver);

            return placementBlock;
        }
    }
}
