/*
 * At start, spawns a copy of the StartBackground prefab under GuiBase.PanelCenter and fades it in.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class StartBackgroundLoader : MonoBehaviour
{
  public StartBackground space;

  void Start()
  {
    StartBackground startBackground = NGUITools.AddChild(GuiBase.PanelCenter, space.gameObject).GetComponent<StartBackground>();
    startBackground.StartAlpha();
  }
}
