/*
 * Shows one integer across a set of TextMesh components and also runs in edit mode. On Awake,
 * Check collects child meshes once if the list is empty and takes the first font when none is set.
 * It applies font and size only when characterSize is positive. SetText updates every mesh.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TextLabel : MonoBehaviour
{
    public Font         font;
    public float        characterSize;

    public int                  text                    = 99;
    public List<TextMesh>       TextMeshes              = new List<TextMesh>();

    void Check()
    {
        if (TextMeshes.Count == 0)
        {
            TextMesh[] textMeshes = gameObject.GetComponentsInChildren<TextMesh>();
            foreach (TextMesh textMesh in textMeshes)
            {
                TextMeshes.Add(textMesh);
                if (font == null)
                {
                    font = textMesh.font;
                }
            }
        }
        if (characterSize > 0)
        {
            foreach (TextMesh tm in TextMeshes)
            {
                if (tm != null)
                {
                    tm.font = font;
                    tm.characterSize = characterSize;
                }
            }
        }
    }

    void Awake()
    {
        Check();
    }

    public void SetText(int newText)
    {
        // The field starts at 99, so a first SetText(99) leaves the meshes' existing strings
        // unchanged.
        if (text != newText)
        {
            text = newText;
            foreach (TextMesh tm in TextMeshes)
            {
                if (tm != null)
                {
                    tm.text = text.ToString();
                }
            }
        }
    }
}
