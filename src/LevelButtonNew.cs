using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level on the old NGUI world map, with the markers of the friends who reached it.
/// </summary>
public class LevelButtonNew : MonoBehaviour
{
	private static readonly List<LevelButtonNew> allButtons = new List<LevelButtonNew>();
	private static readonly Dictionary<string, FriendButton> friendMarkers = new Dictionary<string, FriendButton>();

	public Campaign campaign;
	public int levelIndex;
	public int subLevelIndex;

	private void Awake()
	{
		allButtons.Add(this);
	}

	private void OnDestroy()
	{
		allButtons.Remove(this);
	}

	public static void ClearFriendsOnMap()
	{
		foreach (FriendButton marker in friendMarkers.Values)
			if (marker != null)
				Destroy(marker.gameObject);
		friendMarkers.Clear();
	}

	/// <summary>
	/// The button of the campaign with the highest level index not above the wanted one; the
	/// sub-level must match.
	/// </summary>
	public static LevelButtonNew FindButtonByClosestIndex(CampaignLevelIndex index, int subIndex, List<LevelButtonNew> buttons)
	{
		if (index == null)
			return null;
		LevelButtonNew best = null;
		foreach (LevelButtonNew button in buttons)
			if (button.campaign == index.campaign && button.subLevelIndex == subIndex && button.levelIndex <= index.levelIndex
				&& (best == null || button.levelIndex > best.levelIndex))
				best = button;
		return best;
	}

	/// <summary>
	/// Puts the friend's marker on this level. A marker that does not stay is taken from the level
	/// where it was and slides over.
	/// </summary>
	public void AddFriend(FriendButton prefab, FriendInfo friendInfo, bool stay, bool me)
	{
		FriendButton marker;
		if (friendMarkers.TryGetValue(friendInfo.uid, out marker) && marker != null)
		{
			if (stay)
				return;
			Vector3 from = marker.transform.position;
			marker.transform.parent = transform;
			marker.transform.position = from;
			TweenPosition.Begin(marker.gameObject, 1f, Vector3.zero);
			return;
		}
		marker = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<FriendButton>();
		marker.SetFriendInfo(friendInfo, me ? Session.GetPlayer().HeroMonster : MonsterKind.None, 50, 50);
		friendMarkers[friendInfo.uid] = marker;
	}

	/// <summary>
	/// The button's place on the map as scroll values from 0 to 1, over all level buttons.
	/// </summary>
	public Vector2 Center(bool instant)
	{
		float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
		foreach (LevelButtonNew button in allButtons)
		{
			Vector3 p = button.transform.localPosition;
			minX = Mathf.Min(minX, p.x);
			maxX = Mathf.Max(maxX, p.x);
			minY = Mathf.Min(minY, p.y);
			maxY = Mathf.Max(maxY, p.y);
		}
		Vector3 position = transform.localPosition;
		float x = maxX > minX ? (position.x - minX) / (maxX - minX) : 0.5f;
		float y = maxY > minY ? (maxY - position.y) / (maxY - minY) : 0.5f;
		return new Vector2(x, y);
	}
}
