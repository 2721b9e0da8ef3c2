/*
 * Owns the console's windows in a dictionary keyed by window id, each on its own child GameObject
 * whose active flag is the shown state. Init must run before PopUpWindow or IsShown, since both
 * index the dictionary and a missing id throws. Update passes each frame only to the active
 * windows' OnUpdate, so hidden windows get no updates. The first Instance access creates the
 * manager's GameObject and keeps it across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// Makes the console's windows, shows and hides them, and updates the shown ones every frame.
    /// </summary>
    public class UIWindowMgr : MonoBehaviour
    {
        private static UIWindowMgr m_instance;

        private DCSettings                       m_settings;
        private Dictionary<UIWindow.Id, UIWindow> m_windows = new Dictionary<UIWindow.Id, UIWindow>();

        /// <summary>
        /// Made on first use; survives scene loads.
        /// </summary>
        public static UIWindowMgr Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GameObject("DeviceConsole").AddComponent<UIWindowMgr>();
                    DontDestroyOnLoad(m_instance.gameObject);
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Keeps the settings and makes the windows, all hidden.
        /// </summary>
        public void Init(DCSettings settings)
        {
            m_settings = settings;
            // Assigning by index rather than Add lets a repeated Init replace the windows instead
            // of throwing on a duplicate key.
            m_windows[UIWindow.Id.Detector] = MakeWindow<DetectorWindow>("DetectorWindow");
            m_windows[UIWindow.Id.Log]      = MakeWindow<LogWindow>("LogWindow");
        }

        public void PopUpWindow(UIWindow.Id id, bool show)
        {
            m_windows[id].gameObject.SetActive(show);
        }

        public bool IsShown(UIWindow.Id id)
        {
            return m_windows[id].gameObject.activeSelf;
        }

        void Update()
        {
            foreach (var window in m_windows.Values)
            {
                if (window.gameObject.activeSelf)
                {
                    window.OnUpdate();
                }
            }
        }

        private T MakeWindow<T>(string name) where T : UIWindow
        {
            var window = new GameObject(name).AddComponent<T>();
            window.transform.parent = transform;
            window.gameObject.SetActive(false);
            // m_settings is stored before the windows are made, so each window's Init receives the
            // settings the manager was given.
            window.Init(m_settings);
            return window;
        }
    }
}
