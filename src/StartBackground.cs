/*
 * Scrolls up to two space textures sideways each frame, each at its own speed, and sizes them to
 * the screen. StartAlpha fades the whole object in over two seconds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class StartBackground : MonoBehaviour
{
  public UITexture space;
  public UITexture space2;
  public float speed = 0.02f;
  public float speed2 = 0.01f;

  void Start()
  {
    transform.localPosition = new Vector3(0, 0, 20);
  }

  void updateSpace(UITexture currentSpace, float currentSpeed)
  {
    if (currentSpace != null)
    {
      var uvRect = currentSpace.uvRect;
      var oldWidth = uvRect.width;
      var oldHeight = uvRect.height;


      // UV size is the screen size over 720x1280, so tiling scales with resolution; e.g. 1440
      // pixels wide gives a UV width of 2.
      oldWidth = Screen.width / 720f;
      oldHeight = Screen.height / 1280f;
      currentSpace.width = (int) (Screen.width / GuiBase.resizeKoef * 2) + 510;
      currentSpace.height = (int) (Screen.height / GuiBase.resizeKoef * 2) + 380;
      // Shifting x by speed times deltaTime keeps the scroll rate the same at any frame rate.
      currentSpace.uvRect = new Rect(uvRect.x + currentSpeed * Time.deltaTime, uvRect.y, oldWidth, oldHeight);
    }
  }

  void Update()
  {
    updateSpace(space, speed);
    updateSpace(space2, speed2);
  }

  public void StartAlpha()
  {
    TweenAlpha tween = TweenAlpha.Begin(gameObject, 2f, 1);
    // Starting from 0 makes the fade begin fully transparent.
    tween.from = 0;
  }
}
