// Stand-in for the engine's native message bridge (UnitySendMessage, which a platform plugin calls to
// answer the game): the host delivers a plugin's string message to the scripts of a named GameObject.
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>
        /// Delivers a native plugin's message as UnitySendMessage(objectName, methodName, message)
        /// does: on the active GameObject of that name, each script's method of that name taking one
        /// string (of any access) is called with the message, or else one taking nothing is called;
        /// an exception there is logged. Returns
        /// whether a script received it; logs an error when the object or the method is missing.
        /// </summary>
        public static bool SendNativeMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogError("SendMessage: object " + objectName + " not found!");
                return false;
            }
            bool received = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(methodName, InstanceAny, null, new[] { typeof(string) }, null)
                        ?? t.GetMethod(methodName, InstanceAny, null, System.Type.EmptyTypes, null);
                    if (m == null) continue;
                    received = true;
                    try
                    {
                        m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { message });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                    break;
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
            return received;
        }
    }
}
