// Stand-in for the Android bridge and the payment SDK's activity, a billing service that is not rebuilt.
// BuyDaoju prints the message it was asked to confirm and answers through SDKPayCB, sent to the active objects
// as the SDK's send-message does. It answers unpaid, "0"; only a test's own call may set payAnswer.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static string payAnswer = "0";

        // The activity's one method: BuyDaoju(id, message).
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(methodName + " " + args[0] + ": " + args[1] + " -> " + payAnswer);
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) MonoBehaviour.Run(c, "SDKPayCB", payAnswer);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(); }
    }
}
