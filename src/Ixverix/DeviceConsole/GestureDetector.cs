/*
 * Defines the per-frame polling contract for detectors and a key detector that raises a shared
 * callback whenever its key goes down.
 */
using System;
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public abstract class GestureDetector
    {
        public abstract void Update();
    }

    public class KeyDownDetector : GestureDetector
    {
        /// <summary>
        /// Static, so every KeyDownDetector instance raises the same handler, which receives the
        /// key that fired.
        /// </summary>
        public static Action<KeyCode> onKeyDown;

        private KeyCode m_key;

        public KeyDownDetector(KeyCode key)
        {
            m_key = key;
        }

        public override void Update()
        {
            // Nothing happens when no handler is attached; GetKeyDown is true only on the frame
            // the key is pressed.
            if (Input.GetKeyDown(m_key) && onKeyDown != null)
            {
                onKeyDown(m_key);
            }
        }
    }
}
