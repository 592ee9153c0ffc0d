// Stand-in for the MNPopup native dialog plugin (global namespace): Show logs the popup and records it
// in StandIn.Popups.Shown, where the host's `screen` and the tests see it.
using System;
using System.Collections.Generic;

public class MNPopup
{
    internal readonly string title, message;
    internal readonly List<(string title, Action action)> actions = new List<(string, Action)>();
    internal Action dismissed;

    public MNPopup(string title, string message) { this.title = title; this.message = message; }
    public void AddAction(string title, Action action) => actions.Add((title, action));
    public void AddDismissListener(Action listener) => dismissed = listener;

    public void Show()
    {
        StandIn.Popups.Shown.Add((title, message));
        UnityEngine.Debug.Log("MNPopup: " + title + ": " + message);
    }
}

namespace StandIn
{
    public static class Popups
    {
        // Every popup shown, in order (title, message).
        public static readonly List<(string Title, string Message)> Shown = new List<(string, string)>();
    }
}
