/*
 * Builds a row of three gem clips from the UI asset file inside one container. It keeps them in a
 * map keyed by zone name, so a caller can later animate the gem for a given zone.
 */
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class Gems
{
    public DisplayObjectContainer container = new DisplayObjectContainer();
    private Dictionary<string, MovieClip> zoneNamesToGem = new Dictionary<string, MovieClip>();

    public Gems ()
    {
        MovieClip blueGem = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BitgemBlueAsset");
        blueGem.x = 0;
        container.addChild(blueGem);
        zoneNamesToGem.Add("blue", blueGem);

        MovieClip greenGem = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BitgemGreenAsset");
        // Each gem starts 15 units past the right edge of the one before it, so a blue gem 40 wide
        // puts green at x 55.
        greenGem.x = blueGem.x + blueGem.width + 15;
        container.addChild(greenGem);
        zoneNamesToGem.Add("green", greenGem);

        MovieClip purpleGem = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BitgemPurpleAsset");
        purpleGem.x = greenGem.x + greenGem.width + 15;
        container.addChild(purpleGem);
        zoneNamesToGem.Add("magenta", purpleGem);
    }

    public void showGem(string zoneName)
    {
        // Only "blue", "green" and "magenta" are keys, with magenta mapped to the purple asset;
        // any other name makes the dictionary indexer throw KeyNotFoundException.
        MovieClip gem = zoneNamesToGem[zoneName];
        // Asks Tween to move the gem toward a y value 50 less than its current one, with a 0.5
        // duration and a 1 delay argument.
        Tween.to(gem, .5f, "y", gem.y - 50f, "delay", 1f);
    }
}
