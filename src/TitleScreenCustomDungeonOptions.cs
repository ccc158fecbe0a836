/*
 * Wires a custom-dungeon options panel from the named children of one MovieClip: a back button, a
 * generate button, a refresh button, a seed text box and a size dropdown. Refresh puts a new seed
 * from SeedGen into the seed box. Back closes the size dropdown and then dispatches backSignal.
 * Generate builds a DunGenConfig from the seed text and the selected size index and dispatches it
 * on generateSignal. The click listeners read seedInput and dungeonSize only when they run, so
 * those fields only need to be set by the time of a click.
 */
using System;

using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class TitleScreenCustomDungeonOptions
{

  public Signal backSignal = new Signal();
  public Signal generateSignal = new Signal();

  public MovieClip               asset;

  private TinyKeepButton         backButton;
  private TinyKeepButton         generateButton;
  private TextInputBox           seedInput;
  private DropdownBox            dungeonSize;
  private MovieClip              refreshButton;

  public TitleScreenCustomDungeonOptions( MovieClip asset )
  {
    // Save off the primary asset
    this.asset = asset;

    // Get the back button
    this.backButton = new TinyKeepButton( asset.getChildByName<MovieClip>( "backButton" ),
                                          "grey",
                                          155,
                                          54,
                                          String.Empty,
                                          -14,
                                          new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset" ) );

    // Get the generate button
    this.generateButton = new TinyKeepButton( asset.getChildByName<MovieClip>( "generateButton" ),
                                              "red",
                                              236,
                                              54,
                                              String.Empty,
                                              -14,
                                              null );

    // Get the refresh button
    this.refreshButton = asset.getChildByName<MovieClip>( "refreshButton" );
    // x is set outright, but y moves relative to the clip's authored position, lifting it 5 units.
    this.refreshButton.x = 384;
    this.refreshButton.y -= 5;
    // The delegate uses seedInput, which is assigned further down; this works because the field is
    // read on click, after the constructor has finished.
    refreshButton.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      this.seedInput.textInput.text = SeedGen.getInstance().next();
    } );


    // Get the seed input
    this.seedInput = new TextInputBox( asset.getChildByName<MovieClip>( "seedInput" ),
                                       275,
                                       45,
                                       SeedGen.getInstance().next(),
                                       20 );

    // Get the dungeon size dropdown
    this.dungeonSize = new DropdownBox( asset.getChildByName<MovieClip>( "sizeDropdown" ),
                                        275,
                                        45,
                                        DunGenConfig.DUNGEON_SIZES_NAMES,
                                        DunGenConfig.DUNGEON_SIZES_DESCRIPTIONS );

    // Add a listener for clicking the back button
    backButton.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      // The dropdown is closed before backSignal listeners run.
      this.dungeonSize.closeWindow( false );
      this.backSignal.dispatch();
    } );

    // Add a listener for clicking the create button
    generateButton.asset.addEventListener( MouseEvent.CLICK, delegate( CEvent e )
    {
      DunGenConfig config      = new DunGenConfig();
      // An empty seed box falls back to a fresh SeedGen seed, so the config never gets an empty
      // seed: "" becomes SeedGen's next value, while "abc" stays "abc".
      config.seed              = this.seedInput.getText().Length > 0 ? this.seedInput.getText() : SeedGen.getInstance().next();
      // The index is whichever entry of the dropdown built from DUNGEON_SIZES_NAMES is currently
      // selected.
      config.dungeonSizeIndex  = this.dungeonSize.selectedItemIndex;
      this.generateSignal.dispatch( config );
    } );
  }
}
