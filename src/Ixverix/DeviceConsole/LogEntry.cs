/*
 * Holds one received log message (its text, stack trace and log type), fixed at construction and
 * read through get-only properties. LogWindow makes one per message and displays only Text.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// One line of the game's log.
    /// </summary>
    public class LogEntry
    {
        private string  m_text;
        private string  m_stackTrace;
        private LogType m_type;

        public LogEntry(string text, string stackTrace, LogType type)
        {
            m_text       = text;
            m_stackTrace = stackTrace;
            m_type       = type;
        }

        public string Text
        {
            get { return m_text; }
        }

        public string StackTrace
        {
            get { return m_stackTrace; }
        }

        public LogType Type
        {
            get { return m_type; }
        }
    }
}
