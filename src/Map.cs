/*
 * Component on the clickable map background. A click hides the open GUI panel, clears the building
 * selection and fires an animator trigger. Static hooks fire animator triggers on the last
 * Instance that ran Awake for game events. Awake also sizes the main orthographic camera, and the
 * highlight methods forward to the hero and wave buttons.
 */
using UnityEngine;

class Map : MonoBehaviour 
{
    public static Map Instance;

	Animator animator;
	public void Awake()
	{
		// Replaces any click handler already set on this object.
		UIEventListener.Get(gameObject).onClick = 
		   (GameObject go) => OnPress();
		Instance = this;

		animator = GetComponent<Animator>();
		SyncSize();
	}
	
	public void Update()
	{
        if (animator != null)
        {
            // ClickBool is true while any touch is active. This reads The.gameLogic.inputManager
            // every frame, so it requires game logic to exist.
            animator.SetBool("ClickBool", The.gameLogic.inputManager.Touches.Count > 0);
        }
	}

    private void SyncSize()
    {
	    // Screen width in world units when the height is 24 units. For 1024x768: 1024/(768/24)=32,
	    // which is below 42.67, so the size becomes 24/32*42.666668/2=16, keeping at least 42.67
	    // units visible horizontally.
	    float horizontalSize = Screen.width / (Screen.height / 24f);
	    if (horizontalSize < 42.666668f)
	    {
		    Camera.main.orthographicSize = 24f / horizontalSize * 42.666668f / 2f;
	    }
	    else
	    {
		    Camera.main.orthographicSize = 12f;
	    }
	    Camera.main.backgroundColor = Color.black; 
    }

	void OnPress()
	{
		The.gameLogic.gui.HideVisiblePanel ();
		The.gameLogic.gui.SetSelectedBuilding (null);
        if (animator != null)
        {
            animator.SetTrigger("Click");
        }
	}

	public static void OnBuildingBuilt()
	{
		if (Instance != null && Instance.animator != null)
			Instance.animator.SetTrigger("BuildingBuilt");
	}

    public static void OnSpellActivated(SpellKind spellKind)
    {
        // The trigger name is the enum value's name, so the animator needs a parameter for each
        // spell kind that is passed in.
        if (Instance != null && Instance.animator != null)
            Instance.animator.SetTrigger(spellKind.ToString());
    }

	public static void OnGameStart()
	{
        if (Instance != null && Instance.animator != null)
            Instance.animator.SetTrigger("GameStart");
	}
	
	public void HighlightHeroButtonOn(){
        BottomPanel.StartHighlight();
		Debug.Log("Highlight Spawn Hero UI button!");
	}
	
	public void HighlightHeroButtonOff(){
        BottomPanel.StopHighlight();
        Debug.Log("Stop highlighting Spawn Hero UI button!");
	}
	
	public void HighlightStartButtonOn(){
        WaveButton.StartHighlight();
        Debug.Log("Highlight Start Wave UI button!");
	}
	
	public void HighlightStartButtonOff(){
        WaveButton.StopHighlight();
		Debug.Log("Stop highlighting Start Wave UI button!");
	}
}
