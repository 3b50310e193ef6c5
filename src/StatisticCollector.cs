/*
 * Each event becomes a tab-separated line of UTC timestamp, name and data, kept in a static list
 * until Flush. Init records the session start once per run, and a hacking report is written out at
 * once. Other events wait for an explicit Flush. The list is emptied only after a successful
 * append, so a failed write keeps its events for the next Flush.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Game analytics: events are collected in memory and Flush appends them, one line each, to
/// statistics.log in Application.persistentDataPath.
/// </summary>
public static class StatisticCollector
{
    private static readonly List<string> events = new List<string>();
    private static bool initialized;

    public static void Init()
    {
        if (initialized) return;
        initialized = true;
        Add("session_start", GlobalSetup.DeviceID);
    }

    private static void Add(string name, string data)
    {
        events.Add(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + name + "\t" + data);
    }

    public static void GenericEvent(string name)
    {
        Add(name, string.Empty);
    }

    public static void HackingAttempt(string element)
    {
        Add("hacking", element);
        // Written out immediately instead of waiting for the next Flush.
        Flush();
    }

    public static void Error(LogType type, string message, string stackTrace, bool fatal)
    {
        // Newlines are flattened so a multi-line message or stack trace stays on one log line; a
        // null stack trace becomes empty.
        Add(fatal ? "fatal" : "error", type + ": " + message.Replace('\n', ' ') + " | " + (stackTrace ?? string.Empty).Replace('\n', ' '));
    }

    public static void FinishLevel(FinishState finishState, float duration)
    {
        Add("finish_level", string.Format("{0} {1} {2} {3:0.0}s", Session.GameType, Session.GetCurrentLevelName(), finishState, duration));
    }

    public static void BuildingBuilt(BuildingKind kind, int level, float x, Building building)
    {
        Add("building_built", string.Format("{0} {1} at {2:0.0}", kind, level, x));
    }

    public static void SpellCast(SpellKind kind, Spell spell)
    {
        Add("spell_cast", kind.ToString());
    }

    public static void PanelOpened(WindowPanelUnlock.PanelType panelType)
    {
        Add("panel_opened", panelType.ToString());
    }

    public static void Flush()
    {
        if (events.Count == 0) return;
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(Path.Combine(Application.persistentDataPath, "statistics.log"), events);
            // Cleared only after the append succeeds; if it throws, the events stay queued for the
            // next Flush.
            events.Clear();
        }
        catch (IOException e)
        {
            Debug.LogWarning("Statistics not written: " + e.Message);
        }
    }
}
