// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout). Nothing is drawn. The host clicks
// an IMGUI button by its label (Host.ClickGUI); during the next GUI pass (Host.RunGUI, which runs
// the OnGUI methods) the first GUI.Button drawn with that label returns true.
using System;
using System.Collections.Generic;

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

        /// <summary>
        /// Clicks the IMGUI button with this label: GUI.Button(rect, label) returns true once in the
        /// next GUI pass. A click no button of that label takes in that pass is dropped.
        /// </summary>
        public static void ClickGUI(string label)
        {
            pendingGUIClicks.Add(label);
        }

        /// <summary>
        /// Runs one GUI pass: the clicks made since the last pass become visible to GUI.Button while
        /// onGUIPass calls the OnGUI methods of the active, enabled behaviours. Called once a frame by
        /// Host.Frame.
        /// </summary>
        internal static void RunGUI(Action onGUIPass)
        {
            passGUIClicks.Clear();
            passGUIClicks.AddRange(pendingGUIClicks);
            pendingGUIClicks.Clear();
            try
            {
                onGUIPass();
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
