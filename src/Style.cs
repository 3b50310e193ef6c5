/*
 * Serializable holders, so GUI styles and a font size for each style can be set in the Unity
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class CustomStyle
{
  public GUIStyle Style;
  public int FontSize;
}

[System.Serializable]
public class Style
{
  public CustomStyle MesssageCentredStyle;
  public CustomStyle MesssageSubCentredStyle;
  public CustomStyle MesssageToolStyle;
  public GUIStyle WindowBackground;
}
