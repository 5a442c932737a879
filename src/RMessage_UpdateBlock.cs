/*
 * Moves and rotates a block that is already placed, found by its ObjectIndex in BlockCreator's
 * placed list. Position and Rotation wrap six float fields, and Rotation holds Euler angles that
 * Quaternion.Euler converts. The flag l chooses between world space and parent-relative space, and
 * an unknown index is ignored.
 */
using System;
using UnityEngine;

namespace RTCPNetImprovements
{
    [Serializable]
    public class RMessage_UpdateBlock : Message
    {
        public RMessage_UpdateBlock(Messages type, uint ObjectIndex, Vector3 position, Vector3 rotation, bool local = false) : base(type)
        {
            this.o = ObjectIndex;
            this.Position = position;
            this.Rotation = rotation;
            this.l = local;
        }

        public uint o;
        /// <summary>
        /// When l is true the values go to localPosition and localRotation, relative to the parent;
        /// otherwise they go to world position and rotation.
        /// </summary>
        public bool l;

        public float posX = 0, posY = 0, posZ = 0;

        public float rotX = 0, rotY = 0, rotZ = 0;

        public void Execute()
        {
            // Linear search over every placed block; the first block with a matching ObjectIndex
            // is used.
            Block block = BlockCreator.GetPlacedBlocks().Find((Block b) => { return b.ObjectIndex == this.o; });

            if (block != null)
            {
                if (!this.l)
                {
                    block.transform.position = this.Position;
                    block.transform.rotation = Quaternion.Euler(this.Rotation);
                }
                else
                {
                    block.transform.localPosition = this.Position;
                    block.transform.localRotation = Quaternion.Euler(this.Rotation);
                }
                // Colliders are switched on after every move, in either space.
                block.SetOnOffColliderState(true);
            }
        }

        public Vector3 Position
        {
            get
            {
                return new Vector3
                {
                    x = this.posX,
                    y = this.posY,
                    z = this.posZ,
                };
            }
            set
            {
                this.posX = value.x;
                this.posY = value.y;
                this.posZ = value.z;
            }
        }

        public Vector3 Rotation
        {
            get
            {
                return new Vector3
                {
                    x = this.rotX,
                    y = this.rotY,
                    z = this.rotZ,
                };
            }
            set
            {
                this.rotX = value.x;
                this.rotY = value.y;
                this.rotZ = value.z;
            }
        }
    }
}
