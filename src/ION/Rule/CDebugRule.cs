using UnityEngine;

namespace ION.Rule
{
    /// <summary>
    /// Logging and checks of the client. Every message goes through Unity's log, so a log callback
    /// (Application.RegisterLogCallback) sees it. A failed check is logged and the caller goes on;
    /// ErrorReturn logs and hands its value back so a caller can write return ErrorReturn(false).
    /// </summary>
    public class CDebugRule
    {
        /// <summary>
        /// When set, a pause of the application also suspends the client in the editor and
        /// cancels the hero's actions.
        /// </summary>
        public static bool IsUsePause = true;

        /// <summary>
        /// When set, errors, asserts, warnings and exceptions are also written to the log file
        /// (CPathRule.PathLogFile).
        /// </summary>
        public static bool IsUseLogFile = false;

        public static void Log(LOG_TYPE eLogType, string strMessage)
        {
            switch (eLogType)
            {
                case LOG_TYPE.ASSERT:
                case LOG_TYPE.EXCEPTION:
                case LOG_TYPE.ERROR:
                    Debug.LogError(string.Format("[{0}] {1}", eLogType, strMessage));
                    break;

                case LOG_TYPE.WARNING:
                    Debug.LogWarning(string.Format("[{0}] {1}", eLogType, strMessage));
                    break;

                default:
                    Debug.Log(string.Format("[{0}] {1}", eLogType, strMessage));
                    break;
            }
        }

        public static void Error()
        {
            Log(LOG_TYPE.ERROR, "Error at " + Caller());
        }

        public static void Error(string strMessage)
        {
            Log(LOG_TYPE.ERROR, strMessage + " (" + Caller() + ")");
        }

        public static void Assert(bool bCondition)
        {
            if (!bCondition)
            {
                Log(LOG_TYPE.ASSERT, "Assert failed at " + Caller());
            }
        }

        public static void Assert(string strMessage, bool bCondition)
        {
            if (!bCondition)
            {
                Log(LOG_TYPE.ASSERT, "Assert failed: " + strMessage + " (" + Caller() + ")");
            }
        }

        public static void Assert(bool bCondition, string strMessage)
        {
            if (!bCondition)
            {
                Log(LOG_TYPE.ASSERT, "Assert failed: " + strMessage + " (" + Caller() + ")");
            }
        }

        public static T ErrorReturn<T>(T tValue)
        {
            Log(LOG_TYPE.ERROR, "Error return " + tValue + " at " + Caller());
            return tValue;
        }

        public static T ErrorReturn<T>(string strMessage, T tValue)
        {
            Log(LOG_TYPE.ERROR, "Error return " + tValue + ": " + strMessage + " (" + Caller() + ")");
            return tValue;
        }

        /// <summary>
        /// The method that called into this class, as Type::Method.
        /// </summary>
        private static string Caller()
        {
            System.Diagnostics.StackTrace kTrace = new System.Diagnostics.StackTrace(2, false);
            System.Diagnostics.StackFrame kFrame = kTrace.GetFrame(0);
            if (kFrame == null || kFrame.GetMethod() == null)
            {
                return "?";
            }

            System.Reflection.MethodBase rMethod = kFrame.GetMethod();
            return (rMethod.DeclaringType != null ? rMethod.DeclaringType.Name : "?") + "::" + rMethod.Name;
        }
    }
}
