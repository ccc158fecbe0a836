using UnityEngine;

using pumpkin.display;
using pumpkin.events;

/// <summary>
/// Main title menu. button1 is continue, button2 play, button3 plus mode, button4 options and
/// button5 quit.
/// </summary>
public class TitleScreenMenuButtons
{

  public Signal beginSignal = new Signal();
  public Signal optionsSignal = new Signal();
  public Signal continueSignal = new Signal();

  public MovieClip              asset;

  private TinyKeepButton        button1;
  private TinyKeepButton        button2;
  private TinyKeepButton        button3;
  private TinyKeepButton        button4;
  private TinyKeepButton        button5;

  private TinyKeepGUIManager    gui;
  private Appearance            continueAppearance;

  public TitleScreenMenuButtons( MovieClip asset )
  {
    // Needs a GameObject named "Main Camera" carrying a TinyKeepGUIManager when this is
    // constructed.
    this.gui = GameObject.Find( "Main Camera" ).GetComponent<TinyKeepGUIManager>();

    // Store off the primary asset
    this.asset = asset;

    // Hook up the menu buttons
    this.button1 = new TinyKeepButton( asset.getChildByName<MovieClip>( "button1" ), "red",  TinyKeepButton.DEFAULT_BUTTON_WIDTH, TinyKeepButton.DEFAULT_BUTTON_HEIGHT, Strings.TITLE_SCREEN_BUTTON_1, -14, null );
    this.button2 = new TinyKeepButton( asset.getChildByName<MovieClip>( "button2" ), "grey", TinyKeepButton.DEFAULT_BUTTON_WIDTH, TinyKeepButton.DEFAULT_BUTTON_HEIGHT, Strings.TITLE_SCREEN_BUTTON_2, -13, null );
    this.button3 = new TinyKeepButton( asset.getChildByName<MovieClip>( "button3" ), "grey", TinyKeepButton.DEFAULT_BUTTON_WIDTH, TinyKeepButton.DEFAULT_BUTTON_HEIGHT, Strings.TITLE_SCREEN_BUTTON_3, -13, null );
    this.button4 = new TinyKeepButton( asset.getChildByName<MovieClip>( "button4" ), "grey", TinyKeepButton.DEFAULT_BUTTON_WIDTH, TinyKeepButton.DEFAULT_BUTTON_HEIGHT, Strings.TITLE_SCREEN_BUTTON_4, -12, null );
    this.button5 = new TinyKeepButton( asset.getChildByName<MovieClip>( "button5" ), "red",  TinyKeepButton.DEFAULT_BUTTON_WIDTH, TinyKeepButton.DEFAULT_BUTTON_HEIGHT, Strings.TITLE_SCREEN_BUTTON_5, -12, null );

    // Custom sounds for specific menu buttons
    this.button1.soundPath = "gui_front_start_stereo";

    // Default sounds for the rest
    this.button2.soundPath = "gui_front_enter_stereo";
    this.button3.soundPath = "gui_front_enter_stereo";
    this.button4.soundPath = "gui_front_enter_stereo";
    this.button5.soundPath = "gui_front_enter_stereo";

    // Grey out the continue button
    this.button1.asset.mouseChildrenEnabled = false;
    this.button1.asset.mouseEnabled = false;
    // Continue starts disabled and is only re-enabled when a saved session loads and passes the
    // check below.
    this.button1.asset.alpha = 0.25f;

    // Check if there's a continue appearance to load
    if ( System.IO.File.Exists( Paths.CONTINUE ) )
    {
      // Create a formatter
      var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

      // Open up the continue file
      var file = System.IO.File.Open( Paths.CONTINUE, System.IO.FileMode.Open );

      // Deserialize it
      this.continueAppearance = (Appearance)formatter.Deserialize( file );

      // Close the file
      file.Close();

      // Check if the saved session is valid
      if ( this.continueAppearance.continueGame && this.continueAppearance.version == 1 )
      {
        // Only a session flagged continueGame with version 1 enables continue. Any other version
        // stays greyed out.
        this.button1.asset.mouseChildrenEnabled = true;
        this.button1.asset.mouseEnabled = true;
        this.button1.asset.alpha = 1;

      }

    }

    // Grey out the plus mode button if we haven't unlocked it yet
    if ( PlayerPrefs.GetString( "Plus", "false" ) != MD5.sum( _TinyKeepMain.uuid + "TinyKeepPlusModeUnlock" ) )
    {
      // Plus mode stays locked unless the stored "Plus" pref equals the MD5 of this uuid joined
      // with a fixed suffix.
      this.button3.asset.mouseChildrenEnabled = false;
      this.button3.asset.mouseEnabled = false;
      this.button3.asset.alpha = 0.25f;

      // Update the button if we're on mobile
      if ( _TinyKeepMain.isMobile() )
      {
        // The label text changes on mobile, so it is recentred afterwards.
        this.button3.buttonCopy.text = "LOCKED!";
        this.button3.centerText();
      }
    }

    // Add a listener for clicking the continue button
    this.button1.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      // Every menu click clears backButtonQuit, and init sets it back to true.
      _TinyKeepMain.backButtonQuit = false;
      this.continueSignal.dispatch( this.continueAppearance );
    } );

    // Add a listener for clicking the play button
    this.button2.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      _TinyKeepMain.backButtonQuit = false;
      // The bool tells listeners whether plus mode was chosen: false here, true for button3.
      this.beginSignal.dispatch( false );
    } );

    // Add a listener for clicking the play plus button
    this.button3.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      _TinyKeepMain.backButtonQuit = false;
      this.beginSignal.dispatch( true );
    } );

    // Add a listener for clicking the options button
    this.button4.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      _TinyKeepMain.backButtonQuit = false;
      this.optionsSignal.dispatch();
    } );

    // Add a listener for clicking the quit button
    this.button5.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      _TinyKeepMain.backButtonQuit = false;
      Application.Quit();
    } );

    // If there's a saved session, add it to the button one row
    this.button1.down = this.button2;
    // An alpha of exactly 1 serves as the "continue enabled" flag. Only a valid save sets it, so
    // moving up from play reaches continue only then.
    if ( this.button1.asset.alpha == 1 ) this.button2.up = this.button1;

    // Wrap 2 - 5
    this.button2.down = this.button3;
    this.button3.up = this.button2;
    this.button3.down = this.button4;
    this.button4.up = this.button3;
    this.button4.down = this.button5;
    this.button5.up = this.button4;

    // Make sure that everything just plays once, so better navigation as buttons are destroyed
    this.button1.once = true;
    this.button2.once = true;
    this.button3.once = true;
    this.button4.once = true;
    this.button5.once = true;

    // If we're on mobile, remove the options button to save space
    if ( _TinyKeepMain.isMobile() )
    {
      // Options doesn't work well without hovering, just make it so
      // you can't select it with joystick and remove it
      this.button4.asset.visible = false;
      // Joystick navigation skips the hidden options button, and quit moves up 50 into its gap.
      this.button3.down = this.button5;
      this.button5.up = this.button3;
      this.button5.asset.y -= 50;

      // Shift the first three buttons down to space better
      this.button1.asset.y += 10;
      // The first three buttons move down 10 to even out the spacing left by the removed button.
      this.button2.asset.y += 10;
      this.button3.asset.y += 10;

    }
  }

  /// <summary>
  /// Run each time the menu is shown. It resets back-button handling and, on joystick, focuses
  /// continue when enabled or play otherwise, then ends after one frame.
  /// </summary>
  public System.Collections.IEnumerator init()
  {
    // Unassign the back button
    _TinyKeepMain.backButton = null;

    // Make sure that backing out opens the normal quitting panel
    _TinyKeepMain.backButtonQuit = true;

    // Make sure we're selecting the correct button
    if ( GameInput.isJoystick() ) this.gui.selectButton( ( this.button1.asset.alpha == 1 ? this.button1 : this.button2 ), false, false );

    yield return null;
  }

}
