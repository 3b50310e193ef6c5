/*
 * Fills one campaign row with the hero's localized name, gold, stars, portrait and experience from
 * the given SessionPlayer, and starts a singleplayer session with that campaign when clicked.
 * UpdateData can be called again to redraw from the stored progress.
 */
using UnityEngine;

public class CampaignBarSmall : MonoBehaviour
{
	public UILabel playerName;
	public UISprite playerPic;
	public UILabel gold;
	public UILabel star;
	public UISlider ExpSlider;
	public UILabel Lvl;
	public UILabel ExpCur;
	public UILabel Skills;
	
	internal Campaign campaign;
	private SessionPlayer progress;
	
	public void SetCampaign(Campaign campaign, SessionPlayer progress)
	{
		this.progress = progress;
		
		this.campaign = campaign;
		UpdateData();
		UIEventListener.Get(gameObject).onClick = delegate(GameObject a)
		{
			// Загрузка сингла
			Session.StartSingleplayerWithCampaign(campaign);
		};
	}	
	
	// Обновление данных
	public void UpdateData()
	{
		playerName.text = Localization.Get(CampaignSetup.Campaigns[campaign].InitialHumanPlayer.HeroMonster.ToString());
		if (progress.Gold.ContainsKey(campaign))
		{
			gold.text = "[gold] " + progress.Gold[campaign].GetValue();
		}
		else
		{
			// A campaign with no gold entry shows 0.
			gold.text = "[gold] " + 0;
		}

		star.text = progress.GetTotalStarsEarnedAndBought(campaign) + " / " + progress.GetTotalStars(campaign) + " [star]";
	
		playerPic.spriteName = CampaignSetup.Campaigns[campaign].InitialHumanPlayer.HeroMonster + "-hero-face";
		
		pint point = 0 ;
		// A hero with no level entry shows an empty bar and level 0. Otherwise the bar runs
		// between the experience needed for the current level and for the next one.
		if (progress.HeroLevel.TryGetValue(CampaignSetup.Campaigns[campaign].InitialHumanPlayer.HeroMonster, out point))
		{
			UpdateExpData(
				progress.Experience[CampaignSetup.Campaigns[campaign].InitialHumanPlayer.HeroMonster],
				ExpSetup.ExpForLevel.GetIntValue(point), 
				ExpSetup.ExpForLevel.GetIntValue(point + 1), 
				point, 
				progress.SkillPoints[CampaignSetup.Campaigns[campaign].InitialHumanPlayer.HeroMonster]);
		}
		else {
			UpdateExpData(0, 0, 0, 0, 0);
		}
		
		
	}
	
	// Обновление экспиреинса 
	public void UpdateExpData(float exp, float start, float end, int heroLevel, int skillPoints)
	{
		start = Mathf.Min(start, exp);
		float val = (exp - start) / (end - start);
		ExpSlider.value = val;
		Lvl.text = heroLevel.ToString();
		ExpCur.text = exp + "/" + end  + " [AAAAAA]" +  
		Localization.Get("Xp") + "[-]";
		
		// Zero skill points leave the label blank instead of showing "0".
		if (skillPoints > 0)
		{
			Skills.text = skillPoints.ToString();
		}
		else
		{
			Skills.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Rows stack downward 110 units apart at a fixed x of -160.
	/// </summary>
	public void SetPosition(int i)
	{
		transform.localPosition = new Vector3(-160, -110 * i, 0);
	}
	
}
