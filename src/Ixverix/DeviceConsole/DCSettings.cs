using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// Settings of the device console.
    /// </summary>
    public class DCSettings
    {
        private static DCSettings m_instance = new DCSettings();

        private KeyCode m_toggleKey    = KeyCode.BackQuote;
        private float   m_dragDistance = 200f;
        private int     m_maxLogCount  = 30;

        public static DCSettings Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// The key that opens and closes the console.
        /// </summary>
        public KeyCode ToggleKey
        {
            get { return m_toggleKey; }
        }

        /// <summary>
        /// How far, in pixels summed over one drag, a drag must go to open or close the console.
        /// </summary>
        public float DragDistance
        {
            get { return m_dragDistance; }
        }

        /// <summary>
        /// How many log lines the console keeps.
        /// </summary>
        public int MaxLogCount
        {
            get { return m_maxLogCount; }
        }
    }
}
