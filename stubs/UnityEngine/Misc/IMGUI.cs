// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout). Nothing is drawn. The host clicks
// an IMGUI button by its label (Host.ClickGUI); during the next frame's GUI pass (Host.RunGUI, which
// calls the scripts' OnGUI) the first GUI.Button drawn with that label returns true.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>True once when the host has clicked a button with this label for this pass.</summary>
        public static bool Button(Rect position, string text)
        {
            return Host.TakeGUIClick(text);
        }
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
    }

    public static partial class Host
    {
        private static readonly List<string> pendingGUIClicks = new List<string>();
        private static readonly List<string> passGUIClicks = new List<string>();
        private static readonly Dictionary<Type, MethodInfo> s_onGUI = new Dictionary<Type, MethodInfo>();

        static partial void RunGUIPass() { RunGUI(); }

        static partial void ResetGUIPass() { ResetGUI(); }

        /// <summary>
        /// Clicks the IMGUI button with this label: GUI.Button(rect, label) returns true once in the
        /// next GUI pass. A click no button of that label takes in that pass is dropped.
        /// </summary>
        public static void ClickGUI(string label)
        {
            pendingGUIClicks.Add(label);
        }

        /// <summary>
        /// Runs one GUI pass: calls OnGUI on every running script, with the clicks made since the last
        /// pass visible to GUI.Button. Host.Frame calls it once a frame, after LateUpdate.
        /// </summary>
        internal static void RunGUI()
        {
            passGUIClicks.Clear();
            passGUIClicks.AddRange(pendingGUIClicks);
            pendingGUIClicks.Clear();
            try
            {
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    MethodInfo onGUI;
                    if (!s_onGUI.TryGetValue(mb.GetType(), out onGUI)) s_onGUI[mb.GetType()] = onGUI = FindMessage(mb.GetType(), "OnGUI");
                    if (onGUI != null && IsRunning(mb) && mb.isActiveAndEnabled) Call(mb, onGUI);
                }
            }
            finally
            {
                passGUIClicks.Clear();
            }
        }

        /// <summary>Forgets clicks not yet taken; for Host.Reset.</summary>
        internal static void ResetGUI()
        {
            pendingGUIClicks.Clear();
            passGUIClicks.Clear();
        }

        internal static bool TakeGUIClick(string label)
        {
            return passGUIClicks.Remove(label);
        }
    }
}
