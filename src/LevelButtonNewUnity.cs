/*
 * Drives one level marker on a campaign map. At play time SetLevelIndex reads the session player's
 * progress and picks a completed, unlocked, locked or hidden look, switching sprites, stars,
 * label, path dots and colliders to match. In the editor when not playing, it instead lays out the
 * dot trail from the previous level's button to this one and renames the object. AddFriend and
 * RepositionAllButtons stack friend avatars above the icon. Two static dictionaries keyed by
 * friend uid are shared by every button, so one avatar object moves between levels instead of
 * being duplicated. Hover and click handlers do nothing while a popup is shown.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class LevelButtonNewUnity : MonoBehaviour
{
	public int                        levelIndex;
	public Campaign                   campaign;

	public int                        subLevelIndex;

	public GameObject                 textureOnCompleted;
	public GameObject                 textureOnActive;

	public GameObject                 particles;

	public UnityEngine.SpriteRenderer icon;

	public TextLabel                  levelLabel;

	public UnityEngine.SpriteRenderer starsDone;

	public Transform                  dots;

	private List<FriendInfo>                     friendsOnThisLevel       = new List<FriendInfo>();
	private List<FriendButtonUnity>              friendButtonsOnThisLevel = new List<FriendButtonUnity>();
	/// <summary>
	/// Shared by all buttons: maps a friend uid to the single avatar button created for that
	/// friend. ClearFriendsOnMap empties it without destroying those objects.
	/// </summary>
	private static Dictionary<string, FriendButtonUnity> friendsOnLevelsButtons = new Dictionary<string, FriendButtonUnity>();
	/// <summary>
	/// Maps a friend uid to the level button that currently holds that friend's avatar. AddFriend
	/// keeps it in step with friendsOnLevelsButtons.
	/// </summary>
	private static Dictionary<string, LevelButtonNewUnity> friendsOnLevels = new Dictionary<string, LevelButtonNewUnity>();

	internal LevelConfig currentLevel;

	/// <summary>
	/// Icon scale while the pointer hovers; OriginalScale is restored on exit.
	/// </summary>
	private Vector3 ScaleTo = new Vector3(1.2f, 1.2f, 1.2f);
	private Vector3 OriginalScale = Vector3.one;

	internal static FriendButtonUnity GetFriendButton(FriendInfo friendInfo)
	{
		if (friendsOnLevelsButtons.ContainsKey(friendInfo.uid))
			return friendsOnLevelsButtons[friendInfo.uid];
		return null;
	}

	internal static LevelButtonNewUnity GetLevelButton(FriendInfo friendInfo)
	{
		if (friendsOnLevels.ContainsKey(friendInfo.uid))
			return friendsOnLevels[friendInfo.uid];
		return null;
	}

	public static void ClearFriendsOnMap()
	{
		friendsOnLevelsButtons.Clear();
		friendsOnLevels.Clear();
	}

	/// <summary>
	/// Adds a friend if they are not already on this level. An existing avatar is taken from its
	/// previous level: it is removed from that level's lists, that level is re-laid out, and the
	/// avatar is re-parented here with its scale kept. A new avatar is created under the icon at
	/// 48x48. The final tweened reposition always runs, even when the friend was already here.
	/// </summary>
	internal void AddFriend(FriendButtonUnity friendButtonPrefab, FriendInfo friendInfo, bool instant, bool thisIsMe)
	{
		if (!friendsOnThisLevel.Contains(friendInfo))
		{
			FriendButtonUnity componentFriendButton = GetFriendButton(friendInfo);
			if (componentFriendButton == null)
			{
				componentFriendButton = NGUITools.AddChild (icon.gameObject, friendButtonPrefab.gameObject).GetComponent<FriendButtonUnity>();
				friendsOnLevelsButtons.Add(friendInfo.uid, componentFriendButton);
				componentFriendButton.SetFriendInfo(friendInfo, MonsterKind.None, 48, 48);
				componentFriendButton.transform.localScale = Vector3.one;
				componentFriendButton.transform.localPosition = Vector3.zero;
			}
			else
			{
				Vector3 oldLocalScale = componentFriendButton.transform.localScale;
				LevelButtonNewUnity otherLevel = GetLevelButton(friendInfo);
				// If the avatar already sits under this level, it is only re-parented and nothing
				// is removed.
				if (otherLevel != this)
				{
					otherLevel.RemoveFriend(friendInfo, componentFriendButton);
					otherLevel.RepositionAllButtons(false);
				}

				componentFriendButton.transform.parent = icon.transform;
				componentFriendButton.transform.localScale = oldLocalScale;
			}

			// Dictionary.Add throws on a duplicate key, so any old level entry is removed first.
			if (friendsOnLevels.ContainsKey(friendInfo.uid))
			{
				friendsOnLevels.Remove(friendInfo.uid);
			}
			friendsOnLevels.Add(friendInfo.uid, this);

			friendsOnThisLevel.Add(friendInfo);
			friendButtonsOnThisLevel.Add(componentFriendButton);

			// With instant, all avatars first snap to their slots because instantUid is empty. The
			// tweened call below then targets the same positions.
			if (instant)
			{
				RepositionAllButtons(true);
			}
		}

		RepositionAllButtons(false);
	}

	/// <summary>
	/// Lays avatars out in two columns, with rows stacked upward from y 1.1. The scale is min(1,
	/// 2/n). For example, with n=3 the scale is 0.667, leftSpace 0.8, upSpace 0.867 and originX
	/// 0.4. That puts i=0 at (-0.4, 1.1), i=1 at (0.4, 1.1) and i=2 at (-0.4, 1.967). A lone avatar
	/// has originX 0 and sits centred at (0, 1.1).
	/// </summary>
	internal void RepositionAllButtons(bool instant, string instantUid = "")
	{
		if (friendButtonsOnThisLevel != null && friendButtonsOnThisLevel.Count > 0)
		{
			int i = 0;
			int n = friendButtonsOnThisLevel.Count;

			float localFriendLeft = Math.Min(1f, 2f / n);
			float leftSpace = 1.2f * localFriendLeft;
			float upSpace = 1.3f * localFriendLeft;
			float startY = 1.1f;

			float originX = (Math.Min(2, n) - 1) * leftSpace / 2f;

			foreach (FriendButtonUnity componentFriendButton in friendButtonsOnThisLevel)
			{
				float time = 0.5f;

				// The local player's own avatar glides more slowly, over 3.5 s instead of 0.5 s.
				if (componentFriendButton.friendInfo.uid == Session.IntegrationService.GetMyInfo().uid)
				{
					time = 3.5f;
				}


				int y = i / 2;
				float yLocalPos = y * upSpace;

				int xMultiplier = i % 2;

				Vector2 tweenPos = new Vector2(leftSpace * (xMultiplier) - originX, startY + yLocalPos);
				// Snapping disables any running position and scale tweens so they cannot pull the
				// avatar back, then sets the transform directly. An empty instantUid snaps every
				// avatar.
				if (instant)
				{
					if (componentFriendButton.friendInfo.uid == instantUid || instantUid == string.Empty)
					{
						TweenPosition instantTweenPosition = componentFriendButton.GetComponent<TweenPosition>();
						if (instantTweenPosition)
						{
							instantTweenPosition.enabled = false;
						}
						TweenScale instantTweenScale = componentFriendButton.GetComponent<TweenScale>();
						if (instantTweenScale)
						{
							instantTweenScale.enabled = false;
						}
						componentFriendButton.transform.localPosition = tweenPos;
						componentFriendButton.transform.localScale = localFriendLeft * Vector3.one;
						++i;
						continue;
					}
				}
				TweenPosition.Begin(componentFriendButton.gameObject, time, tweenPos).method = UITweener.Method.EaseOut;
				TweenScale.Begin(componentFriendButton.gameObject, 0.5f, localFriendLeft * Vector3.one);


				++i;
			}
		}
	}
	/// <summary>
	/// Only updates this level's lists. It does not touch the static maps or destroy the avatar,
	/// which the caller re-parents.
	/// </summary>
	private void RemoveFriend(FriendInfo friendInfo, FriendButtonUnity friendButton)
	{
		if (friendsOnThisLevel.Contains(friendInfo))
		{
			friendsOnThisLevel.Remove(friendInfo);
			friendButtonsOnThisLevel.Remove(friendButton);
		}
	}

	private void OnMouseEnter()
	{
		if (IngamePopup.PopupsShown())
			return;
		TweenScale.Begin(icon.gameObject, 0.2f, ScaleTo);
	}

	private void OnMouseExit()
	{
		if (IngamePopup.PopupsShown())
			return;
		TweenScale.Begin(icon.gameObject, 0.3f, OriginalScale);
	}

	/// <summary>
	/// Clicks are forwarded to the campaign map rather than handled per button.
	/// </summary>
	private void OnMouseDown()
	{
		if (IngamePopup.PopupsShown())
			return;

		WorldMapLogic.GetInstance().CampaignsMap.OnMouseDown();
	}

	public void ResetLevelIndex()
	{
		SetLevelIndex(levelIndex);
	}

	private void DisableStars()
	{
		NGUITools.SetActive(starsDone.gameObject, false);
	}

	private void EnableStars()
	{
		NGUITools.SetActive(starsDone.gameObject, true);
	}

	private void DisableLabel()
	{
		NGUITools.SetActive(levelLabel.gameObject, false);
	}

	private void EnableLabel()
	{
		NGUITools.SetActive(levelLabel.gameObject, true);
	}

	/// <summary>
	/// The first branch runs in a built player, or in the editor while playing. The else branch is
	/// editor edit mode, which lays out the map.
	/// </summary>
	internal void SetLevelIndex(int index)
	{
		if (!Application.isEditor || Application.isPlaying)
		{
			// Both overlays start hidden, so only the chosen state turns one back on.
			if (textureOnActive != null)
				NGUITools.SetActive(textureOnActive, false);
			if (textureOnCompleted != null)
				NGUITools.SetActive(textureOnCompleted, false);
			levelIndex = index;

			// Resolves the level config from the campaign table using the current campaign and
			// index.
			currentLevel = CampaignSetup.Campaigns[campaign].GetLevelByIndex(levelIndex);
			levelLabel.SetText(CampaignLevelIndex.GetLevelNumber(campaign, levelIndex));
			LevelConfig.SetStarsActive(currentLevel, starsDone);
			EnableLabel();
			// Only main level buttons (subLevelIndex 0) reflect progress. Sub-level buttons are
			// always hidden and disabled.
			if (subLevelIndex == 0)
			{
				// determine if this level is done, active, locked etc...
				if (Session.sessionPlayer != null && Session.sessionPlayer.IsLevelCompleted(currentLevel))
				{
					if (textureOnCompleted != null)
						NGUITools.SetActive(textureOnCompleted, true);
					EnableStars();
					EnableLabel();
					SetSprite(LevelSprite.LevelMapDone);
					if (dots != null)
					{
						foreach (SpriteRenderer sprite in dots.GetComponentsInChildren<SpriteRenderer>())
						{
							sprite.sprite = CampaignMapUnity.instance.BlueMapDot;
						}
					}
					EnableButton();
				}
				else if (Session.sessionPlayer != null && Session.sessionPlayer.IsLevelUnlocked(currentLevel))
				{
					SetSprite(LevelSprite.LevelMapCurrent);
					DisableStars();
					EnableLabel();
					if (textureOnActive != null)
						NGUITools.SetActive(textureOnActive, true);

					// The unlocked level pulses by ping-ponging its icon scale to 1.1 over one
					// second.
					TweenScale tweenScale = TweenScale.Begin(icon.gameObject, 1, new Vector2(1.1f, 1.1f));
					tweenScale.style = UITweener.Style.PingPong;
					tweenScale.method = UITweener.Method.EaseOut;
					if (dots != null)
					{
						foreach (SpriteRenderer sprite in dots.GetComponentsInChildren<SpriteRenderer>())
						{
							sprite.sprite = CampaignMapUnity.instance.RedMapDot;
						}
					}
					EnableButton();
				}
				else
				{
					SetSprite(LevelSprite.LevelMapLocked);
					DisableStars();
					DisableLabel();
					if (dots != null)
					{
						foreach (SpriteRenderer sprite in dots.GetComponentsInChildren<SpriteRenderer>())
						{
							sprite.sprite = CampaignMapUnity.instance.RedMapDot;
							sprite.color = new Color(1f, 1f, 1f, 0.5f);
						}
					}
					// Turns the colliders off and sets these dots to 0.3 alpha, replacing the 0.5
					// set just above.
					DisableButton();
				}
			}
			else
			{
				SetSprite(LevelSprite.Hidden);
				DisableStars();
				DisableLabel();
				DisableButton();
			}
		}
		else
		{
			levelLabel.SetText(CampaignLevelIndex.GetLevelNumber(campaign, levelIndex));

			// Both flags are constant true here, so the dot layout runs whenever the map instance
			// and dot prefab exist.
			bool addDots = true;
			bool changeNumOfDots = true;

			if(addDots && CampaignMapUnity.GetInstance() != null && CampaignMapUnity.GetInstance().dotPrefab != null)
			{
				int n=0;
				List<Transform> dotList = new List<Transform>();
				// Renames the existing children Dot-1..Dot-n in order, so the last one is removed
				// first when trimming.
				foreach (Transform dot in dots)
				{
					n++;
					dot.name = "Dot-"+n;
					dotList.Add(dot);
				}
				LevelButtonNewUnity prevLevelButton = GetPrevLevelButtonIndex();
				if(prevLevelButton != null)
				{
					Vector3 prevPos = prevLevelButton.transform.position;
					Vector3 thisPos = transform.position;

					float dist = Vector3.Distance(prevPos, thisPos);

					if(changeNumOfDots)
					{
						float initDotDistance = 0.5f;
						// The dot count is ceil(dist / 0.5) - 2, clamped to 2..20. For example,
						// dist 3.2 gives ceil 6.4 = 7, so 5 dots. dist 0.6 gives 0, so 2 dots.
						// dist 20 gives 38, so 20 dots.
						int dotsCount = Math.Min(20, Math.Max(2,(int)Math.Ceiling(dist/initDotDistance)-2));

						while(dotList.Count < dotsCount)
						{
							GameObject dot = NGUITools.AddChild(dots.gameObject, CampaignMapUnity.instance.dotPrefab);
                            NGUITools.SetActive(dot, true);
							dotList.Add(dot.transform);
						}

						while(dotList.Count > dotsCount)
						{
							Transform tr = dotList[dotList.Count-1];
							dotList.Remove(tr);
							// DestroyImmediate is used because Destroy is not allowed in edit
							// mode.
							NGUITools.DestroyImmediate(tr.gameObject);
						}
					}

					int dotCount = dotList.Count;
					n=0;
					for (; n < dotCount; n++)
					{
						// t runs from 1/(count+1) to count/(count+1), spacing the dots evenly and
						// leaving both endpoints free. With 5 dots, t is 1/6 through 5/6.
						float t = (n+1)/((float)(dotCount+1));
						Vector3 curDotPos = Vector3.Lerp(prevPos, thisPos, t);
						dotList[n].position = curDotPos;
					}
				}
				else
				{
					Debug.Log("Not found prev for:"+ campaign + " "+ levelIndex + " " + subLevelIndex );
				}
			}

			bool addLines = false;

			if(addLines && CampaignMapUnity.GetInstance() != null && CampaignMapUnity.GetInstance().linePrefab != null)
			{
				LevelButtonNewUnity prevLevelButton = GetPrevLevelButtonIndex();
				if(prevLevelButton != null)
				{
					Vector3 prevPos = prevLevelButton.transform.position;
					Vector3 thisPos = transform.position;

					float dist = Vector3.Distance(prevPos, thisPos);

					Transform line = dots.FindChild("Line");
					if(line == null)
					{
						line = NGUITools.AddChild(dots.gameObject, CampaignMapUnity.instance.linePrefab).transform;
						line.name = "Line";
					}
                    NGUITools.SetActive(line.gameObject, true);

					float sinus = (thisPos.y-prevPos.y)/dist;
					float angle = Mathf.Asin(sinus)*Mathf.Rad2Deg;
					if(thisPos.x<prevPos.x)
					{
						angle = -angle;
					}
					else
					{
						angle-=180;
					}


					float spriteWidth = line.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

					Debug.Log("prevPos"+prevPos + "spriteSize"+ spriteWidth + " : thisPos" + thisPos + " : dist " + dist + " : sinus "+sinus+" : angle "+angle);
					line.localScale = new Vector3(dist/spriteWidth, 1,1);
					line.localRotation = Quaternion.Euler(0,0,angle);
				}
				else
				{
					Debug.Log("Not found prev for:"+ campaign + " "+ levelIndex + " " + subLevelIndex );
				}
			}
			if (subLevelIndex == 0)
			{
				SetSprite(LevelSprite.LevelMapDone);
				EnableLabel();
				EnableStars();
				LevelConfig.SetStarsActive(currentLevel, starsDone);
			}
			else
			{
				SetSprite(LevelSprite.Hidden);
				DisableStars();
				DisableLabel();
				DisableButton();
			}


			if (subLevelIndex > 0)
			{
				// Names encode campaign number, level and sub-level, for example LevelButton2-5_1,
				// or LevelButton2-5 for a main level.
				transform.name = "LevelButton"+(int)campaign+"-" + this.levelIndex + "_" + this.subLevelIndex;
			}
			else
			{
				transform.name = "LevelButton"+(int)campaign+"-" + this.levelIndex;
			}
			// Runs after DisableButton too, so in edit mode sub-level buttons end with their
			// colliders enabled.
			EnableButton();
		}
	}

	/// <summary>
	/// For a sub-level, the predecessor is the previous sub-level of the same level. For a main
	/// level, it is the previous level's highest sub-level, found by asking for 99 with closest
	/// matching.
	/// </summary>
	private LevelButtonNewUnity GetPrevLevelButtonIndex()
	{
		if(subLevelIndex > 0)
		{
			return GetLevelButtonIndex(new CampaignLevelIndex(campaign, levelIndex), subLevelIndex - 1);
		}
		else
		{
			return GetLevelButtonIndex(new CampaignLevelIndex(campaign, levelIndex-1), 99);
		}
	}

	/// <summary>
	/// Uses WorldMapLogic's lookup when that instance exists. Otherwise, as in edit mode, it scans
	/// every button in the scene.
	/// </summary>
	private static LevelButtonNewUnity GetLevelButtonIndex(CampaignLevelIndex campaignLevelIndex, int subIndex = 0)
	{
		if(WorldMapLogic.GetInstance() != null)
		{
			return WorldMapLogic.GetInstance().GetLevelButton(campaignLevelIndex, subIndex);
		}
		else
		{
			LevelButtonNewUnity[] lev = FindObjectsOfType(typeof(LevelButtonNewUnity)) as LevelButtonNewUnity[];

			return FindButtonByClosestIndex(campaignLevelIndex, subIndex, new List<LevelButtonNewUnity>(lev));
		}
	}

	/// <summary>
	/// An exact sub-level match in the same campaign and level wins. Otherwise, for subIndex &gt;
	/// 0, the highest sub-level not above subIndex is returned. For example, subIndex 99 with
	/// sub-levels 0, 1 and 2 present returns 2. subIndex 0 matches only exactly, and negative
	/// indices return null.
	/// </summary>
	public static LevelButtonNewUnity FindButtonByClosestIndex(CampaignLevelIndex campaignLevelIndex, int subIndex, List<LevelButtonNewUnity> levelButtons)
	{
		if (campaignLevelIndex.levelIndex < 0)
			return null;
		if (subIndex < 0)
			return null;

		if(levelButtons!=null)
		{
			LevelButtonNewUnity ret = null;

			foreach (LevelButtonNewUnity levButton in levelButtons)
			{
				if (levButton.levelIndex == campaignLevelIndex.levelIndex && levButton.campaign == campaignLevelIndex.campaign)
				{
					if (levButton.subLevelIndex == subIndex)
					{
						ret = levButton;
						break;
					}
					else if (subIndex > 0 && levButton.subLevelIndex <= subIndex)
					{
						if (ret == null)
						{
							ret = levButton;
						}
						else if (ret.subLevelIndex < levButton.subLevelIndex)
						{
							ret = levButton;
						}
					}
				}
			}
			return ret;
		}
		else
		{
			return null;
		}
	}

	enum LevelSprite {
		LevelMapDone,
		LevelMapCurrent,
		LevelMapLocked,
		Hidden
	}

	/// <summary>
	/// Restores full-alpha dots, shows the icon and enables whichever 3D or 2D collider exists, so
	/// the mouse handlers fire again.
	/// </summary>
	private void EnableButton()
	{
		if (dots != null)
		{
			NGUITools.SetActive(dots.gameObject, true);

			foreach (SpriteRenderer sprite in dots.GetComponentsInChildren<SpriteRenderer>())
			{
				sprite.color = new Color(1f, 1f, 1f, 1);
			}
		}
		UIUtils.SetEnabled(transform, true);
		icon.enabled = true;
		Collider collider = transform.GetComponent<Collider>();
		if (collider != null)
		{
			collider.enabled = true;
		}
		Collider2D collider2D = transform.GetComponent<Collider2D>();
		if (collider2D != null)
		{
			collider2D.enabled = true;
		}
	}

	/// <summary>
	/// Keeps the dots visible but dims them to 0.3 alpha, and hides the label and stars. Turning
	/// the colliders off stops OnMouse events from reaching this button.
	/// </summary>
	private void DisableButton()
	{
		DisableLabel();
		if (dots != null)
		{
			NGUITools.SetActive(dots.gameObject, true);

			foreach (SpriteRenderer sprite in dots.GetComponentsInChildren<SpriteRenderer>())
			{
				sprite.color = new Color(1f, 1f, 1f, 0.3f);
			}
		}
		DisableStars();
		UIUtils.SetEnabled(transform, true);

		Collider collider = transform.GetComponent<Collider>();
		if (collider != null)
		{
			collider.enabled = false;
		}
		Collider2D collider2D = transform.GetComponent<Collider2D>();
		if (collider2D != null)
		{
			collider2D.enabled = false;
		}
	}

	/// <summary>
	/// Particles are shown only for the current level. Hidden shows the red dot sprite as the icon,
	/// so a sub-level button looks like a path dot.
	/// </summary>
	private void SetSprite(LevelSprite levelSprite)
	{
		switch (levelSprite)
		{
		case LevelSprite.LevelMapDone:
			NGUITools.SetActive(icon.gameObject, true);
			icon.sprite = CampaignMapUnity.instance.LevelMapDone;
			if (particles != null)
			{
				NGUITools.SetActive(particles.gameObject, false);
			}
			break;

		case LevelSprite.LevelMapCurrent:
			NGUITools.SetActive(icon.gameObject, true);
			icon.sprite = CampaignMapUnity.instance.LevelMapCurrent;
			if (particles != null)
			{
				NGUITools.SetActive(particles.gameObject, true);
			}
			break;

		case LevelSprite.LevelMapLocked:
			NGUITools.SetActive(icon.gameObject, true);
			icon.sprite = CampaignMapUnity.instance.LevelMapLocked;
			if (particles != null)
			{
				NGUITools.SetActive(particles.gameObject, false);
			}
			break;

		case LevelSprite.Hidden:
			NGUITools.SetActive(icon.gameObject, true);
			icon.sprite = CampaignMapUnity.instance.RedMapDot;
			if (particles != null)
			{
				NGUITools.SetActive(particles.gameObject, false);
			}
			break;
		}
	}
}
