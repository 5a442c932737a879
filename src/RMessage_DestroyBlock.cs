/*
 * Removes a placed block identified by its ObjectIndex; if no block has that index, nothing
 * happens.
 */
using System;

namespace RTCPNetImprovements
{
    [Serializable]
    public class RMessage_DestroyBlock : Message
    {
        public RMessage_DestroyBlock(Messages type, uint ObjectIndex) : base(type)
        {
            this.o = ObjectIndex;
        }

        public uint o;

        public void Execute()
        {
            Block block = BlockCreator.GetPlacedBlocks().Find((Block x) => { return x.ObjectIndex == this.o; });

            if (block != null)
            {
                // The block is deactivated and its networked behaviour unregistered before the
                // GameObject is destroyed. It is then taken out of the placed list so later
                // lookups no longer find it.
                block.gameObject.SetActive(false);
                if (block.networkedBehaviour != null)
                {
                    NetworkUpdateManager.RemoveBehaviour(block.networkedBehaviour);
                }
                UnityEngine.Object.DestroyImmediate(block.gameObject);
                var placedBlocks = BlockCreator.GetPlacedBlocks();
                placedBlocks.Remove(block);
                HarmonyLib.Traverse.Create(typeof(BlockCreator)).Field("placedBlocks").SetValue(placedBlocks);
            }
        }
    }
}
