/*
 * Lets the player pick a difficulty from a popup list, previous/next buttons or the mouse wheel,
 * and keeps the choice as an index in a preference integer. Awake builds matching maps between a
 * zero-based index, the enum value and its name, skipping None. Every input path ends in
 * SetDifficulty, which updates the current value, saves the index, syncs the list text, relabels
 * and raises OnChange. SetPrefsKey has to run after Awake, because SetDifficulty ignores every
 * change while PrefsData is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DifficultyLevelSelector : MonoBehaviour
{
    public UIPopupList list;
    public UIButton prevButton;
    public UIButton nextButton;
    public UILabel DifficultyName;

    private DifficultyLevel currentDifficulty;

    public Action OnChange;

    /// <summary>
    /// The key is the position among the non-None enum values in declaration order, not the enum's
    /// numeric value.
    /// </summary>
    private Dictionary<int, DifficultyLevel> difficultyLevels;
    private List<string> difficultyLevelsList;
    private Dictionary<string, int> difficultyLevelsDics;
    private int currentDifficultyIndex;
    private PrefsInt PrefsData;

    private void Awake()
    {
        UIEventListener.Get(prevButton.gameObject).onClick = PrevDifficulty;
        UIEventListener.Get(nextButton.gameObject).onClick = NextDifficulty;

        difficultyLevels = new Dictionary<int, DifficultyLevel>();
        difficultyLevelsList = new List<string>();
        difficultyLevelsDics = new Dictionary<string, int>();

        // i counts only the values that are added, so the indices stay contiguous from 0 wherever
        // None sits in the enum.
        var i = 0;
        foreach (DifficultyLevel value in Enum.GetValues(typeof(DifficultyLevel)))
        {
            if (value == DifficultyLevel.None)
            {
                continue;
            }

            difficultyLevels.Add(i, value);
            difficultyLevelsList.Add(value.ToString());
            difficultyLevelsDics.Add(value.ToString(), i);
            i++;
        }

        list.items = difficultyLevelsList;
        EventDelegate.Set(list.onChange, ChangeList);
        UIEventListener.Get(list.gameObject).onScroll = Scroll;
        UIEventListener.Get(prevButton.gameObject).onScroll = Scroll;
        UIEventListener.Get(nextButton.gameObject).onScroll = Scroll;
    }

    private void Scroll(GameObject go, float delta)
    {
        // A positive wheel delta moves to the previous level; zero or negative moves to the next
        // one.
        if (delta > 0)
        {
            PrevDifficulty(go);
        }
        else
        {
            NextDifficulty(go);
        }
    }

    private void ChangeList()
    {
        // Maps the chosen text back to its index; a value that is not one of the names added in
        // Awake throws KeyNotFoundException.
        SetDifficulty(difficultyLevelsDics[UIPopupList.current.value]);
    }

    internal DifficultyLevel GetDifficulty()
    {
        return currentDifficulty;
    }

    private void NextDifficulty(GameObject go)
    {
        var oldDiffIndex = currentDifficultyIndex;
        var newDiffindex = oldDiffIndex + 1;
        // Wraps around: with three levels, index 2 plus one becomes 0.
        if (newDiffindex >= difficultyLevels.Count)
        {
            newDiffindex = 0;
        }

        SetDifficulty(newDiffindex);
    }

    private void PrevDifficulty(GameObject go)
    {
        int oldDiffIndex = currentDifficultyIndex;
        int newDiffindex = oldDiffIndex - 1;
        if (newDiffindex < 0)
        {
            // Wraps the other way: from index 0 it goes to the last level, Count - 1.
            newDiffindex = difficultyLevels.Count - 1;
        }

        SetDifficulty(newDiffindex);
    }

    private void SetDifficulty(int newDiffindex)
    {
        // Until SetPrefsKey has run, button, wheel and list changes are dropped and the index
        // stays as it was.
        if (difficultyLevels == null || PrefsData == null)
        {
            return;
        }

        currentDifficultyIndex = newDiffindex;

        DifficultyLevel newDiff = difficultyLevels[currentDifficultyIndex];
        currentDifficulty = newDiff;

        // Saves the index, which SetPrefsKey reads back.
        PrefsData.SetValue(currentDifficultyIndex);

        string currentDifficultyName = currentDifficulty.ToString();
        // The list is written only when its text differs, so a change that came from the list is
        // not pushed back into it.
        if (list.value != currentDifficultyName)
        {
            list.value = currentDifficultyName;
        }

        if (DifficultyName != null)
        {
            Utils.Localize(DifficultyName, currentDifficultyName);
        }

        if (OnChange != null)
        {
            OnChange();
        }
    }

    public void SetPrefsKey(string newPrefKey)
    {
        // A key with no stored value yields 1, so a fresh key starts at the second level in index
        // order.
        PrefsData = new PrefsInt(newPrefKey, 1);

        // A stored index at or past the level count only logs, leaving the current difficulty
        // unchanged.
        if (difficultyLevels.Count > (int)PrefsData)
        {
            currentDifficulty = difficultyLevels[(int)PrefsData];
            SetDifficulty((int)PrefsData);
        }
        else
        {
            Debug.Log("Current Difficulty not found:" + PrefsData);
        }
    }
}
