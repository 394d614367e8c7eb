// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject). There is no device:
// the objects keep the intent being built, and startActivity prints one line with its action,
// type, text and stream.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            fields["value"] = args.Length > 0 ? args[0] : null;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<AndroidJavaObject>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "setAction":
                    fields["action"] = args[0];
                    break;
                case "setType":
                    fields["type"] = args[0];
                    break;
                case "putExtra":
                    fields[(string)args[0]] = args[1];
                    break;
                case "startActivity":
                    // Unlike Android, this needs the intent to carry text and stream extras, or
                    // the dictionary lookups below throw.
                    AndroidJavaObject intent = (AndroidJavaObject)((AndroidJavaObject)args[0]).fields["android.intent.extra.INTENT"];
                    Console.WriteLine("Android startActivity: action {0}, type {1}, text {2}, stream {3}", intent.fields["action"], intent.fields["type"],
                        intent.fields["android.intent.extra.TEXT"], ((AndroidJavaObject)intent.fields["android.intent.extra.STREAM"]).fields["value"]);
                    break;
            }
            // Any other method name is ignored, and the object itself is returned where the Java
            // method's own return value would be.
            return (T)(object)this;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "createChooser")
            {
                AndroidJavaObject chooser = new AndroidJavaObject(className);
                chooser.Call<T>("setAction", "android.intent.action.CHOOSER");
                return chooser.Call<T>("putExtra", "android.intent.extra.INTENT", args[0]);
            }
            return (T)(object)new AndroidJavaObject(className, args);
        }

        // Intent constants are named as Android names them: ACTION_SEND is
        // android.intent.action.SEND; any other field is an object of its own.
        public T GetStatic<T>(string fieldName)
        {
            int split = fieldName.IndexOf('_');
            if (split > 0)
            {
                return (T)(object)("android.intent." + fieldName.Substring(0, split).ToLower() + "." + fieldName.Substring(split + 1));
            }
            return (T)(object)new AndroidJavaObject(fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
