/*
 * Replaces Debug inside the Dravetro.Unity namespace and forwards to Unity's log. The context
 * overloads do not pass the object to Unity; they prefix the message with the context's type name
 * instead.
 */
using UnityEngine;

namespace Dravetro.Unity
{
    /// <summary>
    /// Debug log with a context object, used by the SmartFox wrapper (forwards to the Unity log).
    /// </summary>
    public static class Debug
    {
        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void Log<T>(object message, T context) where T : Object
        {
            UnityEngine.Debug.Log(Format(message, context));
        }

        public static void LogWarning<T>(object message, T context) where T : Object
        {
            UnityEngine.Debug.LogWarning(Format(message, context));
        }

        public static void LogError<T>(object message, T context) where T : Object
        {
            UnityEngine.Debug.LogError(Format(message, context));
        }

        /// <summary>
        /// T is the compile-time type, so a LagMonitor passed as a Component variable gives
        /// "[Component] message", not "[LagMonitor] message".
        /// </summary>
        private static string Format<T>(object message, T context) where T : Object
        {
            return "[" + typeof(T).Name + "] " + message;
        }
    }
}
