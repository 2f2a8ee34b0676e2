// Stand-in for the XenStudio EasyMessageBox dialog plug-in: it prints the message and its buttons
// and keeps the open box until the host or a test presses button 1 or 2, whose action then runs.
using System;
using UnityEngine;

namespace XenStudio.UI
{
    public static class EasyMessageBox
    {
        static Action[] actions;

        public static bool isOpen => actions != null;

        /// <summary>The arguments that the callers leave null or false are not used here.</summary>
        public static void Show(string message, object unused1, object unused2, object unused3, bool unused4, object unused5,
            string button1, Action action1, object unused6 = null, string button2 = null, Action action2 = null)
        {
            actions = new[] { action1, action2 };
            Debug.Log("Message box: " + message + "\n  [1] " + button1 + (button2 == null ? "" : "  [2] " + button2));
        }

        public static void Press(int button)
        {
            var action = actions[button - 1];
            actions = null;
            action?.Invoke();
        }
    }
}
