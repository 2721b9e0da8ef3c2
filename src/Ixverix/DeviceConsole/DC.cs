/*
 * Keeps the console object alive across scene loads, then sets up the window manager with the
 * shared settings before showing the detector window.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public class DC : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            // Init must run before PopUpWindow so the manager has its settings when the first
            // window opens.
            UIWindowMgr.Instance.Init(DCSettings.Instance);

            UIWindowMgr.Instance.PopUpWindow(UIWindow.Id.Detector, true);
        }
    }
}
