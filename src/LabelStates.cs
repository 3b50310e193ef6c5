/*
 * Colors a UILabel by a WidgetState, using a serialized list of state-and-color pairs that Awake
 * turns into a dictionary; it also runs in edit mode. When two entries share a state, UpdateDics
 * moves the later one to the first enum state no entry uses yet, rewriting the serialized list
 * itself. SetState then applies the mapped color and records the state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[ExecuteInEditMode]
public class LabelStates : MonoBehaviour
{
    public List<LabelColorState> statesList;
    public WidgetState state;

    private UILabel label;

    /// <summary>
    /// Filled only by UpdateDics, so edits to statesList after Awake take effect only when it runs
    /// again.
    /// </summary>
    private Dictionary<WidgetState, LabelColorState> statesDics = new Dictionary<WidgetState, LabelColorState>();

    private void Awake()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }

        UpdateDics();
        // Passing false applies the color even though state already equals the value being set.
        SetState(state, false);
    }

    private void UpdateDics()
    {
        statesDics.Clear();
        // i follows the position of s so a duplicate entry can be rewritten in place in
        // statesList.
        int i = 0;

        if (statesList != null)
        {
            foreach (LabelColorState s in statesList)
            {
                WidgetState newState = s.state;
                if (statesDics.ContainsKey(newState))
                {
                    statesList[i].state = GetNewState(newState);
                    newState = statesList[i].state;
                }

                // Still a duplicate when GetNewState found no unused state and returned the same
                // one; that entry is then left out.
                if (!statesDics.ContainsKey(newState))
                {
                    statesDics.Add(newState, s);
                }
                else
                {
                    Debug.LogWarning("No other states found :(");
                }

                i++;
            }
        }
    }

    private WidgetState GetNewState(WidgetState currentState)
    {
        // Walks the enum in order and returns the first value no entry uses; e.g. with the first
        // two values taken, it returns the third.
        foreach (WidgetState a in Enum.GetValues(typeof(WidgetState)))
        {
            bool find = false;
            foreach (LabelColorState s in statesList)
            {
                if (s.state == a)
                {
                    find = true;
                }
            }

            if (!find)
            {
                return a;
            }
        }

        return currentState;
    }

    internal void SetState(WidgetState newState, bool checkState = true)
    {
        // The default check skips the work when the state is unchanged.
        if (checkState && state == newState)
        {
            return;
        }

        if (statesDics.ContainsKey(newState))
        {
            label.color = statesDics[newState].color;
        }
        else
        {
            Debug.LogWarning("Trtying to set not existing state for " + name + ": " + newState);
        }

        // The state is stored even when no color exists for it.
        state = newState;
    }
}

/// <summary>
/// One inspector entry pairing a state with a color, which defaults to white.
/// </summary>
[Serializable]
public class LabelColorState
{
    public WidgetState state;
    public Color color = Color.white;
}
