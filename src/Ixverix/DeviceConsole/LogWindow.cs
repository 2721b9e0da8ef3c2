/*
 * Gathers every message Unity logs from Init on, whether the window is hidden or shown, because
 * the handler is subscribed to Application.logMessageReceived. OnUpdate, which the manager calls
 * only while the window is shown, redraws one Text from the kept entries' texts joined by
 * newlines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// Keeps the game's latest log lines from the moment it is made, and shows them while it is open.
    /// </summary>
    public class LogWindow : UIWindow
    {
        private DCSettings m_settings;
        private LogBuffer  m_logs;
        private Text       m_text;

        public override void Init(DCSettings settings)
        {
            m_settings = settings;
            m_logs     = new LogBuffer();

            var textObject = new GameObject("ConsoleLog");
            textObject.transform.parent = transform;
            m_text = textObject.AddComponent<Text>();

            Application.logMessageReceived += OnLogMessageReceived;
        }

        public override void OnUpdate()
        {
            m_text.text = string.Join("\n", m_logs.Logs.Select(log => log.Text));
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            m_logs.Add(new LogEntry(condition, stackTrace, type));
            // Adding before trimming caps the count at MaxLogCount: at 30, the 31st message
            // removes the oldest.
            if (m_logs.Count > m_settings.MaxLogCount)
            {
                m_logs.RemoveFirst();
            }
        }
    }
}
