// Stand-in for UnityEngine.AndroidJavaObject, here the Android local-notification plugin (a device):
// prints each call with its arguments and keeps the list of scheduled notifications.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public sealed class Notification
        {
            public Notification(string text, int seconds, int id) { Text = text; Seconds = seconds; Id = id; }
            public string Text { get; private set; }
            public int Seconds { get; private set; }
            public int Id { get; private set; }
            public override string ToString() { return "#" + Id + " in " + Seconds + "s: \"" + Text + "\""; }
        }

        private static readonly List<Notification> scheduled = new List<Notification>();

        // What is scheduled on the device now, in the order it was sent.
        public static IReadOnlyList<Notification> Scheduled { get { return scheduled.AsReadOnly(); } }

        public static void Clear() { scheduled.Clear(); }

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("[notification] new " + className + "(" + Join(args) + ")");
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[notification] " + className + "." + methodName + "(" + Join(args) + ")");
            if (methodName == "sendNotification" && args != null && args.Length >= 3)
            {
                // (text, seconds from now, id); the same id takes over that notification's slot.
                int id = Convert.ToInt32(args[2]);
                scheduled.RemoveAll(n => n.Id == id);
                scheduled.Add(new Notification(Convert.ToString(args[0]), Convert.ToInt32(args[1]), id));
            }
            else if (methodName == "cancelLocalNotification")
            {
                scheduled.Clear();
            }
        }

        private static string Join(object[] args)
        {
            if (args == null) return "";
            return string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a)));
        }
    }
}
