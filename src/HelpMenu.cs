/*
 * A help panel that slides in from 20 units to the left, lets the player cycle through localized
 * help topics with the stick or the A and D keys, and plays the chosen topic's slideshow onto a
 * renderer. SlideIn makes it visible, enables its children and turns off the menu navigator. B or
 * Backspace turns navigation back on and starts the slide out, and the children are disabled once
 * it is fully off screen. Frame time is the pause menu's saved delta time when a pause menu is
 * assigned, otherwise Time.deltaTime.
 */
using UnityEngine;

/// <summary>
/// title and caption hold localization keys that RefreshHelpItem looks up, not the text that is
/// shown.
/// </summary>
[System.Serializable]
public class HelpTopic
{
	public string title;
	public HelpSlideshow slideshow;
	public string caption;
}

public class HelpMenu : MonoBehaviour
{
	public HelpTopic[] helpItems;

	public TextMesh titleText;
	public TextMesh captionText;
	public Renderer slideshowImage;

	public PlayerBox_ScrollArrow leftArrow;
	public PlayerBox_ScrollArrow rightArrow;

	public AnimationCurve positionCurve;
	/// <summary>
	/// 0 means fully off screen and 1 fully on screen; positionCurve maps it to the blend between
	/// the two positions.
	/// </summary>
	private float positionTimer;

	public MenuNavigator navigator;

	public PauseMenu pauseMenu;

	public GameObject keyboardControls;
	public GameObject controllerControls;

	private Vector3 onScreenPos;
	private Vector3 offScreenPos;

	private bool visible;
	private int selectedItemIndex;

	/// <summary>
	/// Time since the last cycle or slide in; cycling is accepted only once it reaches 0.25
	/// seconds.
	/// </summary>
	private float inputTimer;

	private float frameTime; 

	void Start()
	{
		positionTimer = 0;

		onScreenPos = new Vector3( transform.localPosition.x, transform.localPosition.y, transform.localPosition.z );
		// The off-screen spot is 20 units left of the authored spot, e.g. an authored x of 5 gives
		// -15.
		offScreenPos = new Vector3( onScreenPos.x - 20, onScreenPos.y, onScreenPos.z );

		transform.localPosition = offScreenPos;
	}

	void Update()
	{
		frameTime = ( pauseMenu == null ? Time.deltaTime : pauseMenu.savedDeltaTime );

        // Lerp between offscreen and onscreen positions
		transform.localPosition = Vector3.Lerp( offScreenPos, onScreenPos, positionCurve.Evaluate( positionTimer ) );
		
        // Tick in or out depending on if the menu is visible
        if ( visible )
        {
            // Moving at twice the frame time, a full slide in either direction takes half a
            // second.
            positionTimer = Mathf.MoveTowards( positionTimer, 1, frameTime * 2 );
        }
        else
        {
            positionTimer = Mathf.MoveTowards( positionTimer, 0, frameTime * 2 );

            // Disable child elements when off screen
            if ( Mathf.Approximately( positionTimer, 0 ) )
            {
                // Children are switched off only after the slide out has fully finished, so they
                // stay visible while the panel moves.
                ToggleChildren( false );
            }

            // Returning here skips input handling and slideshow updates while the panel is hidden
            // or hiding.
            return;
        }

        // Cycle through help items forwards or backwards
		if( inputTimer >= 0.25f )
		{
			// A stick tilt past 0.2 repeats every 0.25 seconds while it is held, while A and D act
			// only on the frame the key goes down; each input also shows the matching keyboard or
			// controller hint panel.
			if( InputSurrogate.Instance.GetAxis( -1, ControlAxes.LeftHorizontal ) > 0.2f ) 
			{
                Cycle( Direction.Right );
                DisplayKeyboardControls( false );
            }
            if ( Input.GetKeyDown( KeyCode.D ) )
            {
                Cycle( Direction.Right );
                DisplayKeyboardControls( true );
            }
            if ( InputSurrogate.Instance.GetAxis( -1, ControlAxes.LeftHorizontal ) < -0.2f)
            {
                Cycle( Direction.Left );
                DisplayKeyboardControls( false );
            }
            if ( Input.GetKeyDown( KeyCode.A ) )
            {
                Cycle( Direction.Left );
                DisplayKeyboardControls( true );
            }
		}

        // Back out of help menu
        if ( InputSurrogate.Instance.GetButtonDown( -1, ControlButtons.B ) || Input.GetKeyDown( KeyCode.Backspace ) )
        {
            // The navigator is optional; navigation is switched back on here because SlideIn
            // turned it off.
            if ( navigator != null )
            {
                navigator.navigationActive = true;
                navigator.PreviousMenu();
            }
            ReturnToMenu();
        }

		inputTimer += frameTime;

		// The slideshow advances only while the panel is visible, and its current image is pushed
		// onto the renderer's material every frame.
		helpItems[selectedItemIndex].slideshow.UpdateSlideshow();
		slideshowImage.material.mainTexture = helpItems[selectedItemIndex].slideshow.GetCurrentImage();
	}

    // Slide in from left and refresh selected help item
	public void SlideIn()
	{
		inputTimer = 0;
		visible = true;
		ToggleChildren( true );
		RefreshHelpItem();

		if( navigator != null )
		{
			navigator.navigationActive = false;
		}
	}

    // Cycle though help items and bump arrow sizes
    private void Cycle( Direction direction )
    {
        if ( direction == Direction.Left )
        {
            // Wraps at both ends, e.g. with 4 topics moving left from index 0 lands on index 3 and
            // moving right from 3 lands on 0.
            selectedItemIndex = selectedItemIndex == 0 ? helpItems.Length - 1 : selectedItemIndex - 1;
            leftArrow.currentSize = 1.5f;
        }
        else if ( direction == Direction.Right )
        {
            selectedItemIndex = selectedItemIndex == helpItems.Length - 1 ? 0 : selectedItemIndex + 1;
            rightArrow.currentSize = 1.5f;
        }
        // Resetting the timer enforces the 0.25-second gap before the stick can cycle again.
        inputTimer = 0;

        RefreshHelpItem();
    }

    // Get text from Title and Caption keys and reset the selected slideshow
	private void RefreshHelpItem()
	{
		titleText.text = (string)LocalizationManager.gameTextHashTable[helpItems[selectedItemIndex].title];
		// <br> markers in the caption become newlines, and the topic's slideshow restarts from its
		// first image.
		captionText.text = ( (string)LocalizationManager.gameTextHashTable[helpItems[selectedItemIndex].caption] ).Replace( "<br>", "\n" );
		helpItems[selectedItemIndex].slideshow.Reset();
	}

    // Hide help menu
	private void ReturnToMenu()
	{
		// Only clears the flag; Update then performs the slide out and disables the children once
		// it ends.
		visible = false;
	}

    // Set active or inactive child elements
	private void ToggleChildren( bool visible )
	{
		for( int i = 0; i < transform.childCount; i++ )
		{
			transform.GetChild( i ).gameObject.SetActive( visible );
		}
	}

    /// <summary>
    /// Shows one of the two control hint panels and hides the other.
    /// </summary>
    private void DisplayKeyboardControls( bool display )
    {
        keyboardControls.SetActive( display );
        controllerControls.SetActive( !display );
    }
}
