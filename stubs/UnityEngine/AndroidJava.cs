// Stand-in for Unity's Android bridge (device stand-in): the few Java classes the game calls, answered here.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        // A Java class or object of the stand-in: its methods by name, its fields by name,
        // and optionally one handler taking every method call (the activity).
        internal sealed class Members
        {
            public readonly Dictionary<string, Func<object[], object>> Methods = new Dictionary<string, Func<object[], object>>();
            public readonly Dictionary<string, Func<object>> Fields = new Dictionary<string, Func<object>>();
            public Func<string, object[], object> AnyMethod;
        }

        private static readonly Dictionary<string, Members> Classes = new Dictionary<string, Members>
        {
            { "java.util.Locale", LocaleClass() },
            { "com.unity3d.player.UnityPlayer", UnityPlayerClass() },
            { "com.unity3d.player.UnityPlayerActivity", new Members() },
            { "com.ari.tool.UnityAndroidTool", AndroidToolClass() },
            { "android.widget.Toast", ToastClass() }
        };

        private static AndroidJavaObject activity;

        private readonly string className;
        private readonly Members statics;
        private readonly Members members;

        internal AndroidJavaObject(string className, Members members)
        {
            this.className = JavaName(className);
            if (!Classes.TryGetValue(this.className, out statics))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + this.className);
            }
            this.members = members ?? new Members();
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(members, false, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Invoke(members, false, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(statics, true, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(Invoke(statics, true, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            Func<object> field;
            if (!statics.Fields.TryGetValue(fieldName, out field))
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class L" + className.Replace('.', '/') + ";");
            }
            return As<T>(field());
        }

        private object Invoke(Members table, bool isStatic, string methodName, object[] args)
        {
            args = args ?? new object[0];
            Func<object[], object> method;
            if (table.Methods.TryGetValue(methodName, out method))
            {
                return method(args);
            }
            if (table.AnyMethod != null)
            {
                return table.AnyMethod(methodName, args);
            }
            throw NoSuchMethod(isStatic, methodName);
        }

        private AndroidJavaException NoSuchMethod(bool isStatic, string methodName)
        {
            return new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method with name='" + methodName + "' in class L" + className.Replace('.', '/') + ";");
        }

        private static T As<T>(object value)
        {
            return value == null ? default(T) : (T)value;
        }

        private static string JavaName(string className)
        {
            return (className ?? string.Empty).Replace('/', '.');
        }

        // The arguments of a call, checked for count as a Java signature would be.
        private static object[] Args(object[] args, int count, string methodName)
        {
            // Only the count is checked, whereas Unity's bridge also matches arguments by their
            // Java types, so an argument of the wrong type passes here.
            if (args.Length != count)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "' taking " + args.Length + " arguments");
            }
            return args;
        }

        // java.util.Locale: a locale object stands for a .NET culture.
        private static Members LocaleClass()
        {
            Members m = new Members();
            m.Methods["getDefault"] = args =>
            {
                // A machine with no language set (the invariant culture) reads as English, as Java's default does.
                CultureInfo current = CultureInfo.CurrentCulture;
                return Locale(current.Name.Length == 0 ? new CultureInfo("en-US") : current);
            };
            m.Fields["US"] = () => Locale(new CultureInfo("en-US"));
            return m;
        }

        private static AndroidJavaObject Locale(CultureInfo culture)
        {
            Members m = new Members();
            // The stand-in knows the English names only, which is what the game asks for (in US).
            m.Methods["getDisplayLanguage"] = args =>
            {
                Args(args, 1, "getDisplayLanguage");
                return new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
            };
            return new AndroidJavaObject("java.util.Locale", m);
        }

        // com.unity3d.player.UnityPlayer: its current activity takes any call and writes it to the log.
        private static Members UnityPlayerClass()
        {
            Members m = new Members();
            m.Fields["currentActivity"] = () =>
            {
                if (activity == null)
                {
                    Members a = new Members();
                    a.AnyMethod = (name, args) =>
                    {
                        Debug.Log("Android activity: " + name + "(" + string.Join(", ", args) + ")");
                        return null;
                    };
                    activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", a);
                }
                return activity;
            };
            return m;
        }

        // com.ari.tool.UnityAndroidTool: the share sheet, written to the log.
        private static Members AndroidToolClass()
        {
            Members m = new Members();
            m.Methods["share"] = args =>
            {
                Args(args, 3, "share");
                Debug.Log("Android share: " + args[0] + " | " + args[1] + " | " + args[2]);
                return null;
            };
            return m;
        }

        // android.widget.Toast: makeText gives a toast whose show writes its text to the log.
        private static Members ToastClass()
        {
            Members m = new Members();
            m.Fields["LENGTH_SHORT"] = () => 0;
            m.Fields["LENGTH_LONG"] = () => 1;
            m.Methods["makeText"] = args =>
            {
                Args(args, 3, "makeText");
                string text = Convert.ToString(args[1], CultureInfo.InvariantCulture);
                Members toast = new Members();
                toast.Methods["show"] = showArgs =>
                {
                    Args(showArgs, 0, "show");
                    Debug.Log("Android toast: " + text);
                    return null;
                };
                return new AndroidJavaObject("android.widget.Toast", toast);
            };
            return m;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null)
        {
        }
    }
}
