/*
 * Holds log entries in arrival order as a first-in, first-out queue. Entries are added at the tail
 * and taken from the head, and the live list is exposed for iteration.
 */
using System.Collections.Generic;

namespace Ixverix.DeviceConsole
{
    public class LogBuffer
    {
        private LinkedList<LogEntry> m_logs;
        public LogBuffer()
        {
            m_logs = new LinkedList<LogEntry>();
        }
        public void Add(LogEntry log)
        {
            m_logs.AddLast(log);
        }
        /// <summary>
        /// Returns null rather than throwing when the buffer is empty, so callers can drain it in a
        /// loop until null.
        /// </summary>
        public LogEntry RemoveFirst()
        {
            LogEntry log = null;
            var      first = m_logs.First;
            if (first != null)
            {
                log = first.Value;
                m_logs.RemoveFirst();
            }

            return log;
        }
        public void Clear()
        {
            m_logs.Clear();
        }

        public int Count
        {
            get { return m_logs.Count; }
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it affect the buffer directly.
        /// </summary>
        public LinkedList<LogEntry> Logs
        {
            get { return m_logs; }
        }
    }
}
