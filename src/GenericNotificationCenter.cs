using System;
using System.Collections.Generic;

public enum NotificationType
{
    SetMale,
    SetFemale,
    GameStart,
    GameOver,
    GameWin,
    RollerActive,
    RollerDeactive
}

/// <summary>
/// What a listener receives; Data is what the poster passed, or null.
/// </summary>
public class Notification
{
    public object Data;
}

/// <summary>
/// Scene-wide events: every listener of a type gets each post of that type.
/// </summary>
public static class GenericNotificationCenter<TType, TNote> where TNote : Notification, new()
{
    private static readonly Dictionary<TType, List<Action<TNote>>> Listeners = new Dictionary<TType, List<Action<TNote>>>();

    public static void AddListener(Action<TNote> listener, TType type)
    {
        if (!Listeners.TryGetValue(type, out var list))
        {
            Listeners[type] = list = new List<Action<TNote>>();
        }

        list.Add(listener);
    }

    public static void RemoveListener(Action<TNote> listener, TType type)
    {
        if (Listeners.TryGetValue(type, out var list))
        {
            list.Remove(listener);
        }
    }

    public static void Post(TType type)
    {
        Post(type, null);
    }

    public static void Post(TType type, object data)
    {
        if (!Listeners.TryGetValue(type, out var list))
        {
            return;
        }

        // A copy, so listeners may remove themselves while the post runs.
        foreach (var listener in list.ToArray())
        {
            listener(new TNote { Data = data });
        }
    }
}
