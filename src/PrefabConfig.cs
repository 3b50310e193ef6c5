/*
 * Holds one list per kind of content, filled from references set on the component; each list
 * starts empty, so a kind left unset reads as an empty list, not null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One set of loaded content: the scene (or host) fills these lists and PrefabLibrary indexes them.
/// </summary>
public class PrefabConfig : MonoBehaviour
{
	public List<SpellPrefabConfig> Spells = new List<SpellPrefabConfig>();
	public List<BuildingPrefabConfig> Buildings = new List<BuildingPrefabConfig>();
	/// <summary>
	/// Monsters and Monsters3D share one element type, but nothing here merges them, so an entry is
	/// found only in the list it was put in.
	/// </summary>
	public List<UnitPrefabConfig> Monsters = new List<UnitPrefabConfig>();
	public List<UnitPrefabConfig> Monsters3D = new List<UnitPrefabConfig>();
	public List<DamageEffectPrefab> DamageEffects = new List<DamageEffectPrefab>();
	public List<MusicConfig> MusicTracks = new List<MusicConfig>();
	public List<Texture2D> DialogFaces = new List<Texture2D>();
	public List<Texture2D> HumanRanks = new List<Texture2D>();
	public List<Texture2D> NatureRanks = new List<Texture2D>();
	public List<IngamePopup> Popups = new List<IngamePopup>();
	public List<MonsterTextureAlternative> VersusImages = new List<MonsterTextureAlternative>();
	public List<MonsterTextureAlternative> SmallVersusImages = new List<MonsterTextureAlternative>();
}
