/*
 * Drives a scrollable level map by moving Camera.main over the area covered by the renderers under
 * Textures, and places a level button prefab under every level loader found under Levels. Update
 * applies inertial scrolling, wheel, PageUp/PageDown, Home/End input and the eased scroll toward a
 * target set by ScrollToObject. OnMouseDown and LateUpdate turn presses on the collider into drags
 * or level-button clicks. Every camera move goes through SetScrollAbsolute, which clamps to limits
 * taken from combinedBounds and the camera size, so those limits mean nothing until SetBounds
 * (called by SetCollider) has run. Because of ExecuteInEditMode, the buttons, collider and camera
 * size are also rebuilt each editor frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets Update run in the editor outside play mode, which the edit-mode rebuild branch in Update
/// depends on.
/// </summary>
[ExecuteInEditMode]
public class CampaignMapUnity : MonoBehaviour
{
    public GameObject Levels;
    public GameObject Textures;
    /// <summary>
    /// When set, UpdateLevelPrefabs rewrites the levelIndex of every loader under it once and then
    /// clears this field.
    /// </summary>
    public GameObject Campaign5Copy;
    
    /// <summary>
    /// Picks the scroll axes (through the flags set in Awake), the way the wheel acts in Update and
    /// the camera fitting in Resize.
    /// </summary>
    public MapScrollType mapScrollType;

    public LevelButtonNewUnity levelButtonPrefab;
    public UnityEngine.GameObject dotPrefab;
    public UnityEngine.GameObject linePrefab;
    /// <summary>
    /// Once true, UpdateLevelPrefabs keeps the existing buttons unless called with forced; as a
    /// public field it is serialized with the object.
    /// </summary>
    public bool prefabsLoaded;

    /// <summary>
    /// Cache of the loaders found under Levels, refilled by FillLevelButtonLoadersList whenever it
    /// is empty.
    /// </summary>
    private List<LevelButtonNewLoaderUnity> levelButtonNewLoaders = new List<LevelButtonNewLoaderUnity>();
    public bool allowResize = false;
    /// <summary>
    /// Multiplies every GetCurrentMap* result; at 1 they return relativeWidgetBounds unchanged.
    /// </summary>
    float resizeKoef = 1;
    public float MaxRatio = 1f;

    internal Bounds relativeWidgetBounds;

    /// <summary>
    /// Set in Awake, or filled lazily by a scene search in GetInstance.
    /// </summary>
    public static CampaignMapUnity instance;
    
    public Sprite LevelMapDone;
    public Sprite RedMapDot;
    public Sprite LevelMapLocked;
    public Sprite LevelMapCurrent;
    public Sprite BlueMapDot;

    public Sprite StarMap0;
    public Sprite StarMap1;
    public Sprite StarMap2;
    public Sprite StarMap3;
    public Sprite StarMap4;

    /// <summary>
    /// Union of the qualifying Textures renderers; it sets the scroll limits, the collider size and
    /// the camera fitting in Resize. Until SetBounds runs it is an empty box at the origin.
    /// </summary>
    internal Bounds combinedBounds;

    /// <summary>
    /// World units per second; drag frames in LateUpdate set it, and Update applies and decays it
    /// while the button is up.
    /// </summary>
    private Vector2 velocity;
    private Vector3 prevPos;
    /// <summary>
    /// Target of an eased scroll; while it is non-null, Update skips all input, LateUpdate skips
    /// dragging and OnMouseDown ignores presses.
    /// </summary>
    private Vector2? scrollTo;
    private bool pressed;
    /// <summary>
    /// Counts consecutive drag frames whose movement was near zero.
    /// </summary>
    private int zeroCount;
    /// <summary>
    /// The offset to the target when the eased scroll began; Update compares against it to detect
    /// overshoot.
    /// </summary>
    private Vector2 scrollToDirection;

    private LevelButtonNewUnity pressedButton;

    /// <summary>
    /// Screen position of the press, used in LateUpdate to tell a click from a drag.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// These flags are set in Awake; SetScrollAbsolute pins a disabled axis to 0.
    /// </summary>
    private bool vertical;
    private bool horizontal;

    /// <summary>
    /// Zoom factor for the Both mode, kept between 0.1 and 2 and applied in Resize.
    /// </summary>
    private float cameraScale = 1.0f;

    void Update()
    {
        // Holding Left Shift runs the game at 5% speed; because this is assigned every frame, it
        // overwrites any timeScale set elsewhere.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            Time.timeScale = 0.05f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateLevelPrefabs();
            SetCollider();
            Resize(); 
        }

        if (scrollTo != null)
        {
            var current = scrollTo.Value - GetCurrentPosAbsolute();
            // A negative dot product means the remaining offset points against the starting
            // direction, so the camera has passed the target.
            if (Vector2.Dot(current, scrollToDirection) < 0 ||
                Vector2.Distance(GetCurrentPosAbsolute(), scrollTo.Value) < 0.0001f)
            {
                //we are close enough or already passed target
                velocity = Vector2.zero;
                SetScrollAbsolute(scrollTo.Value);
                scrollTo = null;
                pressed = false;
            }
            else
            {
                // The blend factor is deltaTime*15: at 60 fps velocity moves a quarter of the way
                // each frame toward the speed that would reach the target in one frame, which
                // gives an ease-out. Lerp clamps the factor at 1, so at 15 fps or slower the
                // camera lands on the target in one step.
                var l = Time.deltaTime * 15f;
                velocity = Vector2.Lerp(velocity, (scrollTo.Value - GetCurrentPosAbsolute()) / Time.deltaTime, l);
                ScrollCameraBy(velocity * Time.deltaTime);
            }
        }
        else
        {
            if (!Input.GetMouseButton(0))
            {
                //scrolling
                ScrollCameraBy(velocity * Time.deltaTime);

                // Friction: above 3 units/s velocity decays at rate 1 per second, and below that
                // at rate 5. At 60 fps, 10 becomes about 9.83 and 2 becomes about 1.83, so slow
                // glides stop quickly.
                var multiplier = velocity.magnitude > 3f ? 1 : 5;
                velocity -= velocity * multiplier * Time.deltaTime;
                if (!IngamePopup.PopupsShown())
                {
                    // Wheel input is scaled by 30 and added to velocity as an impulse, not a
                    // direct move.
                    var wheel = Input.GetAxis("Mouse ScrollWheel") * 30.0f;
                    var v = 0.0f;

                    switch (mapScrollType)
                    {
                        case MapScrollType.None:
                            v += wheel;
                            break;
                        // The horizontal map flips the wheel sign; with the x handling below,
                        // wheel-up scrolls toward lower x.
                        case MapScrollType.Horizontal:
                            v -= wheel;
                            break;
                        case MapScrollType.Vertical:
                            v += wheel;
                            break;
                        // In Both mode the wheel zooms and adds nothing to v. For example, an axis
                        // value of 0.1 gives wheel 3, so the scale is multiplied by 2^-0.3, about
                        // 0.81, which gives a smaller orthographic size.
                        case MapScrollType.Both:
                            if (allowResize)
                            {
                                this.cameraScale = Mathf.Clamp(cameraScale * Mathf.Pow(2f, -wheel * 0.1f), 0.1f, 2f);
                                if (WorldMapLogic.GetInstance() != null)
                                {
                                    WorldMapLogic.GetInstance().ResizeScreen();
                                }
                                else
                                {
                                    Debug.LogError("World map instance not found!");
                                }
                            }
                            break;
                        default:
                            Debug.LogError("new scroll type:" + mapScrollType);
                            break;
                    }

                    // Holding PageDown or PageUp adds 100 units per second of held time.
                    if (Input.GetKey(KeyCode.PageDown))
                    {
                        v -= Time.deltaTime*100f;
                    }

                    if (Input.GetKey(KeyCode.PageUp))
                    {
                        v += Time.deltaTime*100f;
                    }

                    // Horizontal maps add v to x; all other types subtract it from y, so a
                    // positive v moves the camera toward lower y.
                    if (mapScrollType == MapScrollType.Horizontal)
                    {
                        velocity.x += v;
                    }
                    else
                    {
                        velocity.y -= v;
                    } 
    
                    // Home jumps to the maximum corner and End to the minimum; velocity is cleared
                    // so inertia does not carry past.
                    if (Utils.GetKeyDown(KeyCode.Home))
                    {
                        SetScrollPercent(1, 1);
                        velocity = Vector2.zero;
                    }

                    if (Utils.GetKeyDown(KeyCode.End))
                    {
                        SetScrollPercent(0, 0);
                        velocity = Vector2.zero;
                    }

                }

                
            }
        }
    }

    /// <summary>
    /// Sets the axis flags before anything can call SetScrollAbsolute, registers the static
    /// instance and builds the level buttons.
    /// </summary>
    void Awake()
    {
        Debug.Log("Campaign map awake");
        this.vertical = mapScrollType == MapScrollType.Vertical || mapScrollType == MapScrollType.Both;
        this.horizontal = mapScrollType == MapScrollType.Horizontal || mapScrollType == MapScrollType.Both;

        instance = this;
        UpdateLevelPrefabs();
        if (Session.sessionPlayer != null)
        {
            Session.sessionPlayer.Check();
        }
    }

    /// <summary>
    /// Starts from the first qualifying renderer instead of the default Bounds, because
    /// encapsulating into that default would always pull in the origin. This object's own renderer,
    /// Background objects and worldMapTile-tagged objects are skipped.
    /// </summary>
    public void SetBounds()
    {
        this.combinedBounds = new Bounds();
        var found = false;
        Renderer[] a = Textures.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in a)
        {
            if (r != this.GetComponent<Renderer>() && r.GetComponent<Background>() == null)
            {
                if (r.transform.tag != "worldMapTile")
                {
                    if (!found)
                    {
                        found = true;
                        this.combinedBounds = r.bounds;
                    }
                    // For the first renderer this encapsulates its bounds into itself, which
                    // changes nothing.
                    this.combinedBounds.Encapsulate(r.bounds);
                }
            }
        }
    }

    /// <summary>
    /// Fits a BoxCollider2D to combinedBounds, adding one if missing; this collider is what
    /// receives OnMouseDown.
    /// </summary>
    public void SetCollider()
    {
        this.SetBounds();
        var bc = this.gameObject.GetComponent<BoxCollider2D>();
        if (bc == null)
        {
            bc = this.gameObject.AddComponent<BoxCollider2D>();
        }

        bc.size = combinedBounds.size;
        // The collider center is the world bounds center minus this object's position.
        bc.center = combinedBounds.center - gameObject.transform.position;
    }

    public static CampaignMapUnity GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof (CampaignMapUnity)) as CampaignMapUnity;
        }
        return instance;
    }

    /// <summary>
    /// Refills the loader cache if it is empty; an entry can be null if no button has been spawned
    /// for that loader.
    /// </summary>
    internal List<LevelButtonNewUnity> GetLevelButtonList()
    {
        var list = new List<LevelButtonNewUnity>();
        if (levelButtonNewLoaders.Count == 0)
        {
            Debug.Log("Zero loaders!");
            FillLevelButtonLoadersList();
        }
        foreach (var loader in this.levelButtonNewLoaders)
        {
            list.Add(loader.levelButton);
        }

        Debug.Log("Found " + list.Count + " level loaders");

        return list;
    }

    /// <summary>
    /// If Levels is null the list stays empty.
    /// </summary>
    void FillLevelButtonLoadersList()
    {
        levelButtonNewLoaders.Clear();
        if (Levels != null)
        {
            foreach (var loader in
                Levels.GetComponentsInChildren<LevelButtonNewLoaderUnity>())
            {
                levelButtonNewLoaders.Add(loader);
            }
        }
        Debug.Log("Found :" + levelButtonNewLoaders.Count + " levels");
    }


    /// <summary>
    /// If prefabsLoaded is false or forced is true, it replaces each loader's button with a fresh
    /// copy of levelButtonPrefab and then pushes the loader's data into it. If levelButtonPrefab is
    /// null, the loaders are left untouched but prefabsLoaded still becomes true.
    /// </summary>
    void UpdateLevelPrefabs(bool forced = false)
    {
        if (Campaign5Copy != null)
        {
            foreach (var loader in
                    Campaign5Copy.GetComponentsInChildren<LevelButtonNewLoaderUnity>())
            {
                // Turns a per-campaign index into a global one: with CampaignToInt returning 2 and
                // a local index of 3, the result is LevelsPerCampaign + 3.
                loader.levelIndex = ((EnumHelper.CampaignToInt(loader.campaign) - 1) * CampaignLevelIndex.LevelsPerCampaign) + loader.levelIndex;
            }
		    Campaign5Copy = null;
        }
        if(!prefabsLoaded)
        {
            this.levelButtonNewLoaders.Clear();        
        }
        if (this.levelButtonNewLoaders.Count == 0)
        {
            FillLevelButtonLoadersList();
        }
        if (forced || !prefabsLoaded)
        {

            foreach (var loader in this.levelButtonNewLoaders)
            {
                if (loader != null)
                {
                    if (levelButtonPrefab != null)
                    {
                        if (loader.levelButton != null)
                        {
                            // Destroy is not allowed outside play mode, so DestroyImmediate is
                            // needed for this method to work in the editor.
                            NGUITools.DestroyImmediate(loader.levelButton.gameObject);
                        }
                        loader.levelButton =
                            NGUITools.AddChild(loader.gameObject, levelButtonPrefab.gameObject).
                                GetComponent<LevelButtonNewUnity>();
                        // z -1 puts the button in front of its loader in local space.
                        loader.levelButton.transform.localPosition = new Vector3(0, 0, -1);
                        loader.UpdateLevelButton();
                    }
                }
                else
                {
                    Debug.Log("Found null levelButtonNewLoader");
                }
            }
            prefabsLoaded = true; 
        }

    }

    public float GetCurrentMapWidth()
    {
        return relativeWidgetBounds.size.x * resizeKoef;
    }

    public float GetCurrentMapXOffset()
    {
        return relativeWidgetBounds.center.x * resizeKoef;
    }

    public float GetCurrentMapYOffset()
    {
        return relativeWidgetBounds.center.y * resizeKoef;
    }

    public float GetCurrentMapHeight()
    {
        return relativeWidgetBounds.size.y * resizeKoef;
    }

    /// <summary>
    /// Ignored during an eased scroll or while a popup is open. If the pointer is over a GUI
    /// element, pressed stays false, so LateUpdate does nothing. If several level buttons overlap
    /// the point, the last one hit wins.
    /// </summary>
    public void OnMouseDown()
    {
        if (this.scrollTo == null && !IngamePopup.PopupsShown())
        {
            this.pressed = !GuiBase.IsOnGuiElement(Input.mousePosition);
            this.prevPos = Input.mousePosition;
            this.startPos = Input.mousePosition;
            this.velocity = Vector2.zero;
            this.scrollTo = null;

            pressedButton = null;
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var rayHits = Physics2D.OverlapPointAll(mousePos);
            foreach (var hit in rayHits)
            {
                var b = hit.GetComponent<LevelButtonNewUnity>();
                if (b != null)
                {
                    pressedButton = b;
                    Debug.Log(this.pressedButton);
                }
            }
        }
    }

    /// <summary>
    /// Handles three cases: release near the start point on a button is a click, any other release
    /// ends the press, and a held button drags the map.
    /// </summary>
    void LateUpdate()
    {
        if (!pressed || scrollTo != null)
        {
            return; //not pressed, no need for it
        }
        // Click tolerance is 5% of the screen width, for example 96 px on a 1920-wide screen.
        if (pressed && !Input.GetMouseButton(0) && this.pressedButton != null &&
            Vector2.Distance(startPos, Input.mousePosition) <= Screen.width * 0.05)
        {
            if (WorldMapLogic.GetInstance().scrollToLevelOnClick)
            {
                ScrollToObject(pressedButton.gameObject);
            }

            if (pressedButton.currentLevel == null)
            {
                Debug.LogError("Null level: " + pressedButton.levelIndex);
                return;
            }
            GuiBase.ShowDifficultySelectorOrLoadLevel(pressedButton.currentLevel);
            this.pressed = false;
        }
        else if (!Input.GetMouseButton(0)) //not pressed anymore, for good
        {
            this.pressed = false;
        }
        else
        {
            //movement:
            Vector3 stretch = (this.prevPos - Input.mousePosition);
            this.prevPos = Input.mousePosition;
            var tmp = (Vector2) stretch;
            // One screen height equals 2*orthographicSize world units, so with a height of 1080
            // and a size of 5, a 108 px drag moves 1 unit.
            Vector2 f = ((tmp)/Screen.height)*Camera.main.orthographicSize*2f;
            ScrollCameraBy(f);
            if (f.sqrMagnitude < 0.0001f)
            {
                zeroCount++;
            }
            else
            {
                zeroCount = 0;
            }
            //one frame can have 0 velocity, e.g. freezed fps
            if (zeroCount == 0 || zeroCount > 2)
            {
                this.velocity = f/Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Relative move that still goes through the clamping in SetScrollAbsolute.
    /// </summary>
    void ScrollCameraBy(Vector2 f)
    {
        var pos = GetCurrentPosAbsolute() + f;
        SetScrollAbsolute(pos);
    }

    Vector2 GetCurrentPosAbsolute()
    {
        return (Vector2) Camera.main.transform.position;
    }

    public void SetScrollAbsolute(Vector2 pos, bool updateScrollBars = true)
    {
        SetScrollAbsolute(pos.x, pos.y, updateScrollBars);
    }

    /// <summary>
    /// A null coordinate keeps the camera's current value on that axis. After the move, the
    /// scrollbars are synced with ignoreCallbacks raised, and the vertical bar is inverted as 1 -
    /// percent.y.
    /// </summary>
    public void SetScrollAbsolute(float? posx, float? posy, bool updateScrollBars = true)
    {
        var x = posx != null
            ? Mathf.Clamp(posx.Value, MinScrollPos.x, MaxScrollPos.x)
            : Camera.main.transform.position.x;
        var y = posy != null
            ? Mathf.Clamp(posy.Value, MinScrollPos.y, MaxScrollPos.y)
            : Camera.main.transform.position.y;
        if (!horizontal)
        {
            x = 0;
        }

        if (!vertical)
        {
            y = 0;
        }

                // Converting the Vector2 to a position sets the camera's z to 0.
                Camera.main.transform.position = new Vector2(x, y);
        if (updateScrollBars && WorldMapLogic.GetInstance() != null)
        {
            WorldMapLogic.GetInstance().ignoreCallbacks = true;
            var percent = GetScrollPercent();
            if (WorldMapLogic.GetInstance().horizontalScrollBar != null)
            {
                WorldMapLogic.GetInstance().horizontalScrollBar.value = percent.x;
            }
            if (WorldMapLogic.GetInstance().verticalScrollBar != null)
            {
                WorldMapLogic.GetInstance().verticalScrollBar.value = 1 - percent.y;
            }
            WorldMapLogic.GetInstance().ignoreCallbacks = false;
        }
    }

    /// <summary>
    /// Keeps the view edge on the map edge: the bounds maximum minus half the camera's width or
    /// height.
    /// </summary>
    private Vector2 MaxScrollPos
    {
        get
        {
            return new Vector2(combinedBounds.max.x - GetCameraWidth()/2, combinedBounds.max.y - GetCameraHeight()/2);
        }
    }

    /// <summary>
    /// Orthographic width from aspect ratio: size 5 on a 1920x1080 screen gives about 17.78.
    /// </summary>
    float GetCameraWidth()
    {
        return 2f*Camera.main.orthographicSize*Screen.width/Screen.height;
    }

    private Vector2 MinScrollPos
    {
        get
        {
            return new Vector2(combinedBounds.min.x + GetCameraWidth()/2, combinedBounds.min.y + GetCameraHeight()/2);
        }
    }

    /// <summary>
    /// 0 maps to MinScrollPos and 1 to MaxScrollPos; Lerp clamps values outside that range.
    /// </summary>
    public void SetScrollPercent(float? x, float? y, bool updateScrollBars = true)
    {
        var min = MinScrollPos;
        var max = MaxScrollPos;

        float? tx = x != null ? Mathf.Lerp(min.x, max.x, x.Value) : (float?) null;
        float? ty = y != null ? Mathf.Lerp(min.y, max.y, y.Value) : (float?) null;
        SetScrollAbsolute(tx, ty, updateScrollBars);
    }

    /// <summary>
    /// The inverse of SetScrollPercent for the current camera position.
    /// </summary>
    public Vector2 GetScrollPercent()
    {
        var min = MinScrollPos;
        var max = MaxScrollPos;
        var current = GetCurrentPosAbsolute();

        return new Vector2((current.x - min.x)/(max.x - min.x), (current.y - min.y)/(max.y - min.y));
    }

    /// <summary>
    /// The share of the map visible on each axis; for example, 0.5 means half the map width fits on
    /// screen.
    /// </summary>
    public Vector2 GetScreenSizePercent()
    {
        return new Vector2(GetCameraWidth()/this.combinedBounds.size.x,
            GetCameraHeight()/this.combinedBounds.size.y);
    }

    float GetCameraHeight()
    {
        return Camera.main.orthographicSize*2;
    }

    /// <summary>
    /// Clamps the target into the scroll limits and starts an eased scroll only if it is more than
    /// 0.0001 away; Update then moves the camera there.
    /// </summary>
    public void ScrollToObject(GameObject obj)
    {
        var pos = (Vector2) obj.transform.position;
        var posAbsolute = new Vector2(Mathf.Clamp(pos.x, MinScrollPos.x, MaxScrollPos.x),
            Mathf.Clamp(pos.y, MinScrollPos.y, MaxScrollPos.y));
        var current = posAbsolute - GetCurrentPosAbsolute();
        if (current.magnitude > 0.0001f)
        {
            this.scrollTo = posAbsolute;
            this.scrollToDirection = current;
        }
    }

    /// <summary>
    /// Vertical fits the map width, with the ratio capped at MaxRatio: width 10 on a 1080x1920
    /// screen gives size of about 8.89, while on a 16:9 landscape screen the ratio is capped to 1
    /// and the size is 5. Horizontal fits the full height. Both uses h/4*cameraScale, at least 1
    /// and at most h/2: with h=20, a scale of 1 gives 5, 2 gives 10 and 0.1 gives 1.
    /// </summary>
    public void Resize()
    {
        switch (mapScrollType)
        {
            case MapScrollType.Vertical:
            {
                float width = this.combinedBounds.size.x;
                var ratio = Mathf.Min(MaxRatio, ((float) Screen.width)/((float) Screen.height));
                Camera.main.orthographicSize = ((width/2)/ratio);
                break;
            }
            case MapScrollType.Horizontal:
            {
                var h = this.combinedBounds.size.y;
                Camera.main.orthographicSize = h/2;
                break;
            }
            case MapScrollType.Both:
            {
                var h = this.combinedBounds.size.y;
                Camera.main.orthographicSize = Mathf.Min(h/2, Mathf.Max(0f, 1f, (h/4)*cameraScale));
                break;
            }
            default:
            {
                break;
            }
        }
    }

}
