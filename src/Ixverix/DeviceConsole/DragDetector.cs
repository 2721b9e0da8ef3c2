using System;
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public abstract class DragDetector : GestureDetector
    {
        /// <summary>
        /// One static event is shared by all drag detectors: start, current position and the offset
        /// since the last notice.
        /// </summary>
        public static Action<Vector2, Vector2, Vector2> onDrag;

        protected void NotifyOnDrag(Vector2 start, Vector2 current, Vector2 offset)
        {
            if (onDrag != null)
            {
                onDrag(start, current, offset);
            }
        }
    }
}
