using pumpkin.display;
using pumpkin.text;

/// <summary>
/// Holds references to the two footer text rows. Nothing here sets their text.
/// </summary>
public class TitleScreenFooter
{

  public MovieClip               asset;
  public TextField               footerTop;
  public TextField               footerBottom;

  public TitleScreenFooter( MovieClip asset )
  {
    // Store the primary asset
    this.asset = asset;

    // Store off references to the text rows
    this.footerTop = asset.getChildByName<TextField>( "footerTop" );
    footerBottom = asset.getChildByName<TextField>( "footerBottom" );
  }
}
