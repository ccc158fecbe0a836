/*
 * Shows generation progress as a percentage label centred over a progress bar, starting at 0%.
 * startTrackingProgress subscribes progressHandler to ProgressTracker's progressSignal, and
 * stopTrackingProgress removes that same handler.
 */
using System;
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class TitleScreenDungeonLoader
{

  public MovieClip               asset;

  private TextField              progressLabel;
  private ProgressBar            progressBar;

  public TitleScreenDungeonLoader( MovieClip asset )
  {
    // Store the primary asset
    this.asset = asset;
  
    // Get references to the label and progress bar
    this.progressLabel = asset.getChildByName<TextField>( "progressLabel" );
    this.progressBar   = new ProgressBar( asset.getChildByName<MovieClip>( "progressBar" ), 206, 29, 0, "progressFill" );

    // Set the initial progress of 0%
    this.progressHandler( 0f );    
  }

  public void startTrackingProgress()
  {
    ProgressTracker.getInstance().progressSignal.add( this.progressHandler );
  }

  public void stopTrackingProgress()
  {
    ProgressTracker.getInstance().progressSignal.remove( this.progressHandler );
  }

  private void progressHandler( params object[] args )
  {
    // The first argument must be a boxed float, or this cast throws.
    var progress = (float)args[0];

    // Update the label
    this.progressLabel.text = Mathf.RoundToInt( progress * 100 ) + "%";
    // The label is re-centred on every update because its width changes with the text: with a
    // 206-wide bar and a 40-wide label, x = 103 - 20 = 83.
    this.progressLabel.x = this.progressBar.asset.width * .5f - this.progressLabel.width * .5f;

    // Update the progress
    this.progressBar.setProgress( progress, false );
  }

}
