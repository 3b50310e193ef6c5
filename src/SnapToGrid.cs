/*
 * Holds inspector settings for a grid snapping and depth component that also runs in edit mode;
 * the class itself declares only fields and no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapToGrid : MonoBehaviour
{
    public int step = 1;
    public bool roundScale = true;
    public float scaleStep = 0.5f;
    public bool ConvertZToDepth;
    public bool WidgetDepthToPanelDepth;
    public bool FlushZ;
    public bool ReplaceComponents;
    public bool roundColliders;
    public bool snapChildren;
    public bool FlushDepth;
    public bool ConvertDepthToZ;
    public bool AlwaysConvertDepthToZ;
    /// <summary>
    /// A private field, so Unity does not show it in the inspector.
    /// </summary>
    private bool SnapOnlyFirstChildren = true;
    public bool GenerateDepth;
    public bool ReGenerateDepth;
    public int ReGenerateDepthStart = 0;
    public int childrenStep = 1;
    public bool OnlyLabels;

    public bool DepthPlus;
    public bool DepthMinus;
    public bool ApplyToPrefabs;
    public UIAtlas atlasForChildren;
    public UIAtlas atlasForChildren2;
    public UIAtlas atlasForChildren3;
    /// <summary>
    /// Static, so every instance shares one value.
    /// </summary>
    public static UIAtlas atlasForChildrenLast;
    public bool executeAtlas;
    public UILabel labelSampleFontForChildren;
}
