/*
 * In-game wave display whose static setters reach the last awakened WaveButton through instance.
 * SetReward, SetWave, SetTimer and SetLife do nothing when instance is null, while
 * SetInitialState, SetActive and the highlight methods use it directly and need a live one.
 * Clicking the button calls AllowNextWave on the game's waves.
 */
using System.Linq;
using UnityEngine;

public class WaveButton : MonoBehaviour {
    public CountDown countdown;
    public UISprite lifeSprite;
    public UISprite lifeIcon;
    public UILabel lifeLabel;
    public UISprite loadingSprite;
    public UILabel rewardLabel;
    public UILabel waveLabel;
    public UILabel waveLabel2;
    public GameObject highlight;
    public GameObject rewardPanel;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened button wins.
    /// </summary>
    public static WaveButton instance = null;
    /// <summary>
    /// Starts true so the first hide call actually deactivates the panel.
    /// </summary>
    private bool rewardPanelShown = true;

    private void Awake()
    {
        instance = this;
    }

    public static void SetReward(int reward)
    {
        if (instance != null)
        {
            instance.rewardLabel.text = "+" + reward;
        }
    }

    public static void SetWave(int wave, int totalWaves)
    {
        Debug.Log("Set wave to:" + wave + "/" + totalWaves);
        if (instance != null)
        {
            // Both wave labels get the same localized text, with "wave/total" such as "3/10"
            // filling the format.
            instance.waveLabel.text = string.Format(Localization.Get("CurrentWave"), wave + "/" + totalWaves);
            instance.waveLabel2.text = string.Format(Localization.Get("CurrentWave"), wave + "/" + totalWaves);
        }
    }

    public static void SetTimer(float timerFloat, float delay)
    {
        if (instance != null)
        {
            instance.countdown.SetTimer(timerFloat, 0, false);
            if (delay > 0)
            {
                // Fill is 1 - timer / delay, so timer 3 with delay 12 gives 0.75; a delay of zero
                // or less sets 0 instead of dividing.
                instance.loadingSprite.fillAmount = 1 - (timerFloat / delay);
            }
            else
            {
                instance.loadingSprite.fillAmount = 0;
            }
        }
    }

    public static void SetLife(int hp, int initialHP)
    {
        if (instance != null)
        {
            // Life is the fraction lost: 30 of 120 HP gives 0.75, which fills the sprite to 0.75
            // and tints the label 75% toward red.
            float life = 1 - (float)hp / (float)initialHP;
            instance.lifeSprite.fillAmount = life;
            instance.lifeLabel.text = hp + "/" + initialHP;
            instance.lifeLabel.color = Color.Lerp(Color.white, Color.red, life);
            // The icon's pulse is restarted from the start on every call.
            instance.lifeIcon.GetComponent<TweenScale>().enabled = true;
            instance.lifeIcon.GetComponent<TweenScale>().ResetToBeginning();
            instance.lifeIcon.GetComponent<TweenScale>().PlayForward();
        }
    }

    private void OnClick()
    {
        The.gameLogic.waves.AllowNextWave();
    }

    public void UpdateButtonLevel()
    {
        Debug.Log("UpdateButtonLevel");
    }

    public void Bounce()
    {
        Debug.Log("Bounce");
    }

    public static void SetInitialState()
    {
        instance.HideRewardPanel();
    }

    private void HideRewardPanel()
    {
        // The flag makes hiding and showing idempotent, so the bounce only plays when the panel
        // was hidden.
        if (rewardPanelShown)
        {
            NGUITools.SetActive(instance.rewardPanel, false);
            rewardPanelShown = false;
        }
    }

    private void ShowRewardPanel()
    {
        if (!rewardPanelShown)
        {
            NGUITools.SetActive(instance.rewardPanel, true);
            // The panel bounces from 0.3 to full scale over 0.5 seconds.
            var scale = TweenScale.Begin(instance.rewardPanel, 0.5f, Vector3.one);
            scale.method = UITweener.Method.BounceIn;
            scale.from = Vector3.one * 0.3f;
            rewardPanelShown = true;
        }
    }

    /// <summary>
    /// Only the reward panel is shown or hidden; the button itself is left as it is.
    /// </summary>
    public static void SetActive(bool enabled)
    {
        if (enabled)
        {
            instance.ShowRewardPanel();
        }
        else
        {
            instance.HideRewardPanel();
        }
    }

    public static void StartHighlight()
    {
        NGUITools.SetActive(instance.highlight, true);
    }

    public static void StopHighlight()
    {
        NGUITools.SetActive(instance.highlight, false);
    }
}
