using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spell button of the bottom panel. It takes a spell of one of its kinds (any kind when the
/// list is empty), casts it on click or on its cInput key, and shows the cooldown.
/// </summary>
public class AbilityButtonXml : MonoBehaviour
{
	public List<SpellKind> spellKinds = new List<SpellKind>();
	public string keyName;
	public GameObject highlight;
	public UISprite icon;
	public UISprite cooldown;

	internal Spell spell;

	private void Awake()
	{
		if (icon == null)
			icon = GuiWidgets.Child<UISprite>(transform, "Icon");
		if (cooldown == null)
			cooldown = GuiWidgets.Child<UISprite>(transform, "Cooldown");
		if (GetComponent<BoxCollider>() == null)
			gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
		UIEventListener.Get(gameObject).onClick = clicked => Activate();
	}

	private void Update()
	{
		if (spell != null)
			cooldown.fillAmount = spell.GetCooldownPercent();
	}

	public bool CanAssignSpell(Spell newSpell)
	{
		return spell == null && (spellKinds.Count == 0 || spellKinds.Contains(newSpell.spellKind));
	}

	public void AssignSpell(Spell newSpell)
	{
		spell = newSpell;
		name = newSpell.spellKind.ToString();
		UpdateButton();
	}

	public void RemovedSpell(Spell removed)
	{
		if (spell == removed)
			spell = null;
		UpdateButton();
	}

	public bool MatchSpell(Spell other)
	{
		return spell != null && spell == other;
	}

	public bool MatchSpellKind(SpellKind kind)
	{
		return spell != null ? spell.spellKind == kind : spellKinds.Contains(kind);
	}

	public void Activate()
	{
		if (spell != null && !UI.InputIsBlocked())
			The.ui.TryCastSpell(spell);
	}

	public void ProcessInput()
	{
		if (!string.IsNullOrEmpty(keyName) && cInput.GetKeyDown(keyName))
			Activate();
	}

	public void NotifyResourcesGathered()
	{
		UpdateButton();
	}

	/// <summary>
	/// An empty button is hidden; a spell that cannot be cast now is dimmed.
	/// </summary>
	public void UpdateButton()
	{
		NGUITools.SetActive(icon.gameObject, spell != null);
		NGUITools.SetActive(cooldown.gameObject, spell != null);
		if (spell == null)
			return;
		icon.spriteName = SdUtils.GetSpriteName(spell.spellKind, "86x80", 0);
		icon.color = spell.CanCast() ? Color.white : Color.gray;
	}
}
