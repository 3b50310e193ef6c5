/*
 * Holds the advisor sound pools in a serializable list on a component, one RacePrefabConfig per
 * race; SetLanguages passes one language list to all seven pools of a race.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RacePrefabConfig
{
    public Race race;
    public SoundPool ConstructionComplete;
    public SoundPool UpgradeComplete;
    public SoundPool BuildingDestroyed;
    public SoundPool CrystalDepleted;
    public SoundPool WoodDepleted;
    public SoundPool UnderAttack;
    public SoundPool ResearchComplete;

    /// <summary>
    /// Every pool field must be set, since each is called without a null check; a missing one
    /// throws before the remaining pools get the list.
    /// </summary>
    public void SetLanguages(List<Language> languages)
    {
        ConstructionComplete.SetLanguages(languages);
        UpgradeComplete.SetLanguages(languages);
        BuildingDestroyed.SetLanguages(languages);
        CrystalDepleted.SetLanguages(languages);
        WoodDepleted.SetLanguages(languages);
        UnderAttack.SetLanguages(languages);
        ResearchComplete.SetLanguages(languages);
    }
}

public class SoundsSetup : MonoBehaviour
{
    public List<RacePrefabConfig> Advisor;
}
