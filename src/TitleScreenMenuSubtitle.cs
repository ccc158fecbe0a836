using System;
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/// <summary>
/// Parchment banner with a bold line and a regular line. It widens from 150 to 500 to show text and
/// shrinks back to hide it, keeping a height of 140.
/// </summary>
public class TitleScreenMenuSubtitle
{
  private const float CLOSED_PARCHMENT_HEIGHT = 140;
  private const float CLOSED_PARCHMENT_WIDTH = 150;
  private const float PARCHMENT_ANIMATE_DURATION = .5f;

  public MovieClip               asset;
  public NineSliceMovieClip      parchment;

  private TextField              boldCopy;
  private TextField              regularCopy;

  public TitleScreenMenuSubtitle( MovieClip asset )
  {
    // Save off the primary asset
    this.asset = asset;

    // Get the parchment
    this.parchment = new NineSliceMovieClip( asset.getChildByName<MovieClip>( "parchment" ), "twoCorner" );
    // Starts at the closed size, applied at once without animating.
    this.parchment.setSize( CLOSED_PARCHMENT_WIDTH, CLOSED_PARCHMENT_HEIGHT, false, 0f, 0f );

    // Store off references to the text fields
    this.boldCopy = asset.getChildByName<TextField>( "boldCopy" );
    this.regularCopy = asset.getChildByName<TextField>( "regularCopy" );

    // Make sure they start off invisible and with no displayed texts
    this.boldCopy.text = String.Empty;
    this.boldCopy.alpha = 0;
    this.regularCopy.text = String.Empty;
    this.regularCopy.alpha = 0;

    // Add an enterframe to realign the text fields to the center
    this.asset.addEventListener( CEvent.ENTER_FRAME, delegate( CEvent e )
    {
      // Runs every frame because the parchment width animates and the text can change at any time.
      this.realignText();
    } );
  }

  public void showText( String boldCopyText, String regularCopyText, float delay )
  {
    // Resize the parchment
    this.parchment.setSize( 500, CLOSED_PARCHMENT_HEIGHT, true, delay, PARCHMENT_ANIMATE_DURATION );

    // Update the text fields
    this.boldCopy.text = boldCopyText;
    this.regularCopy.text = regularCopyText;

    // Animate them in
    Tween.to( this.boldCopy, PARCHMENT_ANIMATE_DURATION, new object[] { "delay", delay + PARCHMENT_ANIMATE_DURATION * .5f, "alpha", 1f } );
    // The text fades in halfway through the parchment opening. With delay 1, the parchment
    // finishes at 1.5s and the text runs from 1.25s to 1.75s.
    Tween.to( this.regularCopy, PARCHMENT_ANIMATE_DURATION,  new object[] { "delay", delay + PARCHMENT_ANIMATE_DURATION * .5f, "alpha", 1f } );

    // Start animating the parchment first
    if ( this.asset.alpha == 0 ) CR.getInstance().startCoroutine( this.show, delay + 0.1f, false );
  }

  public float hideText( float duration = PARCHMENT_ANIMATE_DURATION )
  {
    // Animate the text fields out first
    Tween.to( this.boldCopy, duration, new object[] { "alpha", 0f } );
    Tween.to( this.regularCopy, duration, new object[] { "alpha", 0f } );

    // Hide the parchment
    this.parchment.setSize( CLOSED_PARCHMENT_WIDTH, CLOSED_PARCHMENT_HEIGHT, true, 0.2f, duration );

    // Returns the text fade time. The parchment shrink starts 0.2s later, so with 0.5 it finishes
    // at 0.7s.
    return duration;
  }

  public void hide()
  {
    float hideDuration = hideText( PARCHMENT_ANIMATE_DURATION );

    // A zero-length tween acts as a delayed set: the asset drops to alpha 0 once the parchment has
    // closed. After that, the next showText makes it visible again.
    Tween.to( this.asset, 0f, new object[] { "delay", 0.2f + hideDuration, "alpha", 0f } );
  }

  private void realignText()
  {
    this.boldCopy.x = this.asset.width * .5f - this.boldCopy.width * .5f;
    this.regularCopy.x = this.asset.width * .5f - this.regularCopy.width * .5f;
  }

  /// <summary>
  /// Started by showText 0.1s after its delay, and only when the asset is fully transparent. It
  /// makes the whole banner visible in one step.
  /// </summary>
  private System.Collections.IEnumerator show()
  {
    this.asset.alpha = 1;

    yield return null;
  }

}
