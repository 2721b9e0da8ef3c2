/*
 * Reports drags for the first touch only, taking positions from Input.mousePosition. As with the
 * mouse version, each Moved frame reports the delta since the last one, and the start point is
 * then reset to the current point.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public class DragTouchDetector : DragDetector
    {
        private Vector2 m_startPos;
        private Vector2 m_currentPos;
        private Vector2 m_offset;
        private Touch m_touch;

        public override void Update()
        {
            // With no touches the method returns early, so the stored positions keep their last
            // values.
            if (Input.touchCount == 0)
            {
                return;
            }

            m_touch = Input.touches[0];

            if (m_touch.phase == TouchPhase.Began)
            {
                m_startPos = Input.mousePosition;
            }
            // Stationary and Ended phases send no notification, so only frames with movement
            // produce drag reports.
            if (m_touch.phase == TouchPhase.Moved)
            {
                m_currentPos = Input.mousePosition;
                m_offset     = m_currentPos - m_startPos;
                NotifyOnDrag(m_startPos, m_currentPos, m_offset);
                m_startPos   = m_currentPos;    // avoid accumulated offset
            }
        }
    }
}
