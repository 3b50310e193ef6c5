/*
 * Scales a sprite so it covers the main orthographic camera's view while keeping its aspect ratio.
 * It runs in edit mode as well and resizes once, on Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleToFill : MonoBehaviour
{
    public SpriteRenderer background;

    //Awake, because Start() won't execute in the editor when not playing
    void Awake()
    {
        ResizeSpriteToScreen();
    }

    void Update()
    {
    }

    void ResizeSpriteToScreen()
    {
        if (Camera.main == null)
        {
            return;
        }

        // Falls back to this object's SpriteRenderer when none is assigned. Without a renderer or
        // sprite, the scale is left unchanged.
        if (background == null)
        {
            background = GetComponent<SpriteRenderer>();
        }

        Transform t = null;
        if (background != null)
        {
            t = background.transform;
        }

        if (t == null)
        {
            t = transform;
        }

        if (background != null && background.sprite != null)
        {
            t.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            float width = background.sprite.bounds.size.x;
            float height = background.sprite.bounds.size.y;

            // orthographicSize 5 on 1920x1080 gives a view 10 high and about 17.78 wide. A 10x10
            // sprite gets scaleX 1.78 and scaleY 1, and the larger value is used on both axes, so
            // the top and bottom overflow.
            float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
            float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            float scaleX = worldScreenWidth / width;
            float scaleY = worldScreenHeight / height;

            float xK = scaleX;
            float yK = scaleY;

            if (scaleX > scaleY)
            {
                yK = scaleX;
            }

            if (scaleX < scaleY)
            {
                xK = scaleY;
            }

            t.localScale = new Vector3(xK, yK, 1);
        }
    }
}
