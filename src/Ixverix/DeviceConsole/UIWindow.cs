using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// A console window on its own GameObject; it is shown while that GameObject is active.
    /// </summary>
    public abstract class UIWindow : MonoBehaviour
    {
        public enum Id
        {
            Detector,
            Log
        }

        /// <summary>
        /// Called once by UIWindowMgr when it makes the window.
        /// </summary>
        public abstract void Init(DCSettings settings);

        /// <summary>
        /// Called by UIWindowMgr every frame while the window is shown.
        /// </summary>
        public abstract void OnUpdate();
    }
}
