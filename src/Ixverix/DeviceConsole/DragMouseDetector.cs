/*
 * Reports mouse drags frame by frame while the left button is held. Each report carries the
 * movement since the previous frame, not since the press, because the start point moves to the
 * current point after every notification.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public class DragMouseDetector : DragDetector
    {
        private Vector2 m_startPos;
        private Vector2 m_currentPos;
        private Vector2 m_offset;

        public override void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_startPos = Input.mousePosition;
            }

            // On the press frame this also runs, so the first report has a zero offset. Example:
            // start (100,50), now (110,55) gives an offset of (10,5), and the next frame measures
            // from (110,55).
            if (Input.GetMouseButton(0))
            {
                m_currentPos = Input.mousePosition;
                m_offset     = m_currentPos - m_startPos;
                NotifyOnDrag(m_startPos, m_currentPos, m_offset);
                m_startPos   = m_currentPos;    // avoid accumulated offset
            }
        }
    }
}
