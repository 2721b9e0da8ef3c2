using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// Watches for the console's key or a long drag, and shows or hides the log window on either.
    /// </summary>
    public class DetectorWindow : UIWindow
    {
        private DCSettings      m_settings;
        private KeyDownDetector m_keyDetector;
        private DragDetector    m_dragDetector;
        private float           m_dragDistance;

        public override void Init(DCSettings settings)
        {
            m_settings    = settings;
            m_keyDetector = new KeyDownDetector(settings.ToggleKey);
            if (Application.isMobilePlatform)
            {
                m_dragDetector = new DragTouchDetector();
            }
            else
            {
                m_dragDetector = new DragMouseDetector();
            }

            // Assigned, not added, so a new console replaces the old one.
            KeyDownDetector.onKeyDown = OnKeyDown;
            DragDetector.onDrag       = OnDrag;
        }

        public override void OnUpdate()
        {
            // The drag is summed from the press, so the sum starts again while nothing is held.
            if (!Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                m_dragDistance = 0f;
            }

            m_keyDetector.Update();
            m_dragDetector.Update();
        }

        private void OnKeyDown(KeyCode key)
        {
            ToggleLog();
        }

        private void OnDrag(Vector2 start, Vector2 current, Vector2 offset)
        {
            m_dragDistance += offset.magnitude;
            if (m_dragDistance >= m_settings.DragDistance)
            {
                m_dragDistance = 0f;
                ToggleLog();
            }
        }

        private void ToggleLog()
        {
            UIWindowMgr.Instance.PopUpWindow(Id.Log, !UIWindowMgr.Instance.IsShown(Id.Log));
        }
    }
}
