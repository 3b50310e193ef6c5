/*
 * Marks a level's place on the map and holds its campaign, level and sub-level indices and
 * textures. UpdateLevelButton renames this object from those values and copies them into its
 * spawned LevelButtonNewUnity. The button is activated only while this object is visible.
 */
using UnityEngine;

public class LevelButtonNewLoaderUnity : MonoBehaviour
{

    public int levelIndex;
    public Campaign campaign;
    public int subLevelIndex;
    public GameObject textureOnCompleted;

    public GameObject textureOnActive;
    public LevelButtonNewUnity levelButton;

    void UpdatePrefabName()
    {
        if (subLevelIndex > 0)
        {
            // For example, campaign value 2, level 7 and sub-level 1 give
            // "LevelButtonLoaderUnity2-7_1"; a sub-level of 0 or less drops the "_1" part.
            this.transform.name = "LevelButtonLoaderUnity" + (int) campaign + "-" + levelIndex + "_" + subLevelIndex;
        }
        else
        {
            this.transform.name = "LevelButtonLoaderUnity" + (int) campaign + "-" + levelIndex;
        }
    }

    void Start()
    {
        UpdateLevelButton();
    }


    /// <summary>
    /// Visibility callbacks need a Renderer on this object, and levelButton must already be
    /// assigned.
    /// </summary>
    void OnBecameVisible()
    {
        NGUITools.SetActive(this.levelButton.gameObject, true);
    }

    void OnBecameInvisible()
    {
        NGUITools.SetActive(this.levelButton.gameObject, false);
    }

    /// <summary>
    /// Called at Start and by CampaignMapUnity right after it spawns a new button; with no button
    /// it only renames this object.
    /// </summary>
    internal void UpdateLevelButton()
    {
        UpdatePrefabName();
        if (this.levelButton != null)
        {
            this.levelButton.levelIndex = this.levelIndex;
            this.levelButton.campaign = this.campaign;
            this.levelButton.subLevelIndex = this.subLevelIndex;
            this.levelButton.textureOnCompleted = this.textureOnCompleted;
            this.levelButton.textureOnActive = this.textureOnActive;
            this.levelButton.SetLevelIndex(levelIndex);
        }
    }
}
