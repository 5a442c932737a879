/*
 * Repaints a placed block, found by its ObjectIndex, using two colors given by their unique color
 * indexes, a paint side and a pattern index. If no block has that index, nothing happens.
 */
using System;
using Steamworks;
using UnityEngine;

namespace RTCPNetImprovements
{
    [Serializable]
    public class RMessage_PaintBlock : Message
    {
        public RMessage_PaintBlock(Messages type, uint ObjectIndex, uint primaryColor, uint secondaryColor, int paintSide, uint patternIndex) : base(type)
        {
            this.o = ObjectIndex;
            this.a = primaryColor;
            this.b = secondaryColor;
            this.c = paintSide;
            this.d = patternIndex;
        }

        /// <summary>
        /// a and b are unique color indexes that ColorPicker.GetColorFromUniqueIndex resolves; c is
        /// the paint side and d the pattern index.
        /// </summary>
        public uint o, a, b;
        public int c;
        public uint d;

        public void Execute()
        {
            Block block = BlockCreator.GetPlacedBlocks().Find((Block b) => { return b.ObjectIndex == this.o; });
            if (block != null)
            {
                SO_ColorValue primaryColor = ColorPicker.GetColorFromUniqueIndex(this.a);
                SO_ColorValue secondaryColor = ColorPicker.GetColorFromUniqueIndex(this.b);

                block.SetInstanceColorAndPattern(primaryColor, secondaryColor, this.c, this.d);
            }
        }
    }
}
