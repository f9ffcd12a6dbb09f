// The Unity stand-in: UnityEngine.Debug, writes the log to PlayerLoop.Log and tells Application's log callbacks.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        /// <summary>
        /// context is ignored here, as in every overload that takes one; Unity uses it to link the
        /// entry to that object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        /// <summary>
        /// DrawLine and Break do nothing here; Unity draws the line in the Scene view and pauses
        /// the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void Break()
        {
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            System.IO.TextWriter log = PlayerLoop.Log;
            if (log != null && (!PlayerLoop.Quiet || type == LogType.Error || type == LogType.Exception))
            {
                string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
                log.WriteLine(prefix + text);
                if (stackTrace != null)
                {
                    log.WriteLine(stackTrace);
                }
            }
            Application.Tell(text, stackTrace ?? string.Empty, type);
        }
    }
}
