/*
 * Builds one-line HUD messages from a small markup of coloured text runs and icon tags, and shows
 * them either in a scrolling stack or as free-standing "orphan" overlays. postMessage parses the
 * string into a row of MovieClip parts laid out left to right and centred on screen. Stacked
 * messages wait in a queue. enterFrameHandler releases them one at a time, gated by the pop flag
 * that popNext sets again, and later fades each out and removes it. Orphans fade in at a given y
 * on the parent and are taken off by clear.
 */
using pumpkin.events;
using pumpkin.display;
using System.Collections.Generic;
using pumpkin.text;
using UnityEngine;
using System.Collections;

public class MessageScreen
{
    /// <summary>
    /// Horizontal space between parts, added once more when a text part ends in a space.
    /// </summary>
    const float PART_GAP = 5;
    /// <summary>
    /// Vertical step between stacked messages, used both for each new line's y and for scrolling
    /// the messages container up.
    /// </summary>
    const float LINE_GAP = 50;

    public DisplayObjectContainer messages;
    DisplayObjectContainer parent;
    /// <summary>
    /// Keys are the single colour letters after "["; a lower-case and an upper-case letter give the
    /// same colour, and the case only picks the bold or regular asset.
    /// </summary>
    Dictionary<string, UnityEngine.Color> colours = new Dictionary<string, UnityEngine.Color>();
    List<DisplayObjectContainer> queue = new List<DisplayObjectContainer>();
    List<DisplayObjectContainer> list = new List<DisplayObjectContainer>();
    /// <summary>
    /// These three maps are filled per container in postMessage and read by enterFrameHandler when
    /// the message is shown and when it starts fading out.
    /// </summary>
    Dictionary<DisplayObjectContainer, float> delayTimes = new Dictionary<DisplayObjectContainer,float>();
	Dictionary<DisplayObjectContainer, float> fadeInTimes = new Dictionary<DisplayObjectContainer,float>();
	Dictionary<DisplayObjectContainer, float> lingerTimes = new Dictionary<DisplayObjectContainer,float>();
    /// <summary>
    /// While false, no further queued message is released; popNext sets it back to true.
    /// </summary>
    bool pop = true;
    /// <summary>
    /// y for the next stacked message, inside the messages container; it grows by LINE_GAP per
    /// message shown.
    /// </summary>
    float lastY = 100;
    List<DisplayObjectContainer> orphans = new List<DisplayObjectContainer>();
    
    public MessageScreen(DisplayObjectContainer parent)
    {
        this.parent = parent;
        colours.Add("w", Color.white);
        colours.Add("b", new Color(0, 0.41568628f, 1));
        colours.Add("g", new Color(0, 1, 0));
        colours.Add("m", new Color(0.76862746f, 0, 1));
        colours.Add("y", new Color(1, 0.7176471f, 0));
        colours.Add("r", new Color(1, 0, 0));
        colours.Add("W", Color.white);
        colours.Add("B", new Color(0, 0.41568628f, 1));
        colours.Add("G", new Color(0, 1, 0));
        colours.Add("M", new Color(0.76862746f, 0, 1));
        colours.Add("Y", new Color(1, 0.7176471f, 0));
        colours.Add("R", new Color(1, 0, 0));
        messages = new DisplayObjectContainer();
        this.parent.addChild(messages);
        messages.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
    }

    /// <summary>
    /// Static shortcut that finds the camera object and forwards every argument to postMessage on
    /// the instance reached through it.
    /// </summary>
    public static DisplayObjectContainer post(string message, float fadeIn = 1, float linger = 2, float delay = 0.5f, bool orphan = false, float yPos = 0, bool outlined = false, float alpha = 1)
    {
        return GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.hud.messages.postMessage(message, fadeIn, linger, delay, orphan, yPos, outlined, alpha);
    }

	public DisplayObjectContainer postMessage(string message, float fadeIn, float linger, float delay, bool orphan, float yPos, bool outlined, float alpha)
    {
        // Only the first post on mobile moves the start down, since lastY is no longer 100
        // afterwards.
        if (_TinyKeepMain.isMobile() && lastY == 100)
        {
            lastY += 14;
        }
        DisplayObjectContainer container = new DisplayObjectContainer();
        float inset = 0;
        MovieClip current = null;
        for (int i = 0; i < message.Length; i++)
        {
            string c = message.Substring(i, 1);
            // "(name)" inserts an icon part; the part built so far is placed and added first.
            if (c == "(")
            {
                if (current != null)
                {
                    current.x = inset;
                    // Advances the layout cursor past this part, e.g. a part at x 0 with width 40
                    // moves inset to 45, or 50 if its text ends with a space.
                    inset = current.x + current.width + PART_GAP;
                    TextField copy = current.getChildByName<TextField>("copy");
                    if (copy != null)
                    {
                        if (copy.text.EndsWith(" "))
                        {
                            inset += PART_GAP;
                        }
                    }
                    container.addChild(current);
                }
                string name = "";
                // Collects the characters up to the closing ")" into name; i stops on the last
                // name character, and the i++ below then skips the ")".
                while (message.Substring(i + 1, 1) != ")")
                {
                    i++;
                    name += message.Substring(i, 1);
                }
                string asset = name + "PromptAsset";
                bool buff = false;
                // Any name starting with "Buff" uses one shared asset whose frame picks the icon.
                // For "(Buff3,7)" it shows frame 3 and the label BUFF_NAMES[7] plus ".".
                if (asset.StartsWith("Buff"))
                {
                    buff = true;
                    asset = "BuffAsset";
                }
                current = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", asset);
                current.mouseChildrenEnabled = false;
                current.mouseEnabled = false;
                if (buff)
                {
                    current.stop();
                    int index = 0;
                    if (name.Contains(","))
                    {
                        index = int.Parse(name.Substring(4, name.IndexOf(",") - 4));
                    }
                    else
                    {
                        index = int.Parse(name.Substring(4));
                    }
                    current.gotoAndStop(index);
                    current.getChildByName<TextField>("stackLabel").visible = false;
                    if (name.Contains(","))
                    {
                        current.getChildByName<TextField>("buffLabel").text = Strings.BUFF_NAMES[int.Parse(name.Substring(name.IndexOf(",") + 1))] + ".";
                    }
                    else
                    {
                        current.getChildByName<TextField>("buffLabel").text = "";
                    }
                }
                // Coin icons sit 3 units lower; with a joystick they end up at 1 after the shift
                // below.
                if (name == "Coin")
                {
                    current.y = 3;
                }
                // Non-buff icons show frame 1, or frame 2 when a joystick is in use.
                if (!buff)
                {
                    current.gotoAndStop(1);
                    if (GameInput.isJoystick())
                    {
                        current.gotoAndStop(2);
                        current.y -= 2;
                    }
                }
                i++;
            }
            else if (c == "[")
            {
                if (current != null)
                {
                    current.x = inset;
                    inset = current.x + current.width + PART_GAP;
                    TextField copy = current.getChildByName<TextField>("copy");
                    if (copy != null)
                    {
                        if (copy.text.EndsWith(" "))
                        {
                            inset += PART_GAP;
                        }
                    }
                    container.addChild(current);
                }
                // Moves onto the colour letter; the second increment skips the closing "]" so the
                // loop resumes after the tag.
                i++;
                c = message.Substring(i, 1);
                string outline = "";
                if(outlined) {
                    outline = "Outlined";
                }
                current = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", c.ToUpper() == c ? outline + "BoldMessagePartAsset" : outline + "RegularMessagePartAsset");
                current.mouseChildrenEnabled = false;
                current.mouseEnabled = false;
                TextFormat format = current.getChildByName<TextField>("copy").textFormat;
                format.color = colours[c];
                current.getChildByName<TextField>("copy").textFormat = format;
                current.getChildByName<TextField>("copy").text = "";
                i++;
            }
            else
            {
                // Plain characters are appended to the text field of the part currently being
                // built.
                current.getChildByName<TextField>("copy").text += c;
            }
        }
        // The last part is placed but inset is not advanced, as nothing follows it.
        if (current != null)
        {
            current.x = inset;
            container.addChild(current);
        }
        
        // Centres the assembled row horizontally using its full width.
        container.x = Screen.width * 0.5f - container.width * 0.5f;
        if (!orphan)
        {
            queue.Add(container);
            fadeInTimes.Add(container, fadeIn);
            lingerTimes.Add(container, linger);
            delayTimes.Add(container, delay);
        }
        else
        {
            // Orphans skip the queue, sit at the given y on the parent and fade to the requested
            // alpha.
            container.y = yPos;
            container.alpha = 0;
            parent.addChild(container);
            Tween.to(container, fadeIn, new object[]{"alpha", alpha, "delay", delay});
            orphans.Add(container);
        }
        return container;
    }

    /// <summary>
    /// Recentres only the messages currently on screen, using the same formula as postMessage.
    /// </summary>
    public void reposition()
    {
        foreach (DisplayObjectContainer container in list)
        {
            container.x = Screen.width * 0.5f - container.width * 0.5f;
        }
    }

    /// <summary>
    /// Removes each orphan still attached to a parent.
    /// </summary>
    public void clear()
    {
        Debug.Log("Clear orphaned messages!");
        foreach(DisplayObjectContainer container in orphans) {
             if (container != null && container.parent != null)
            {
                container.parent.removeChild(container);             
            }   
        }
    }

    private void enterFrameHandler(CEvent e)
    {
        // Releases at most one queued message per frame, and only while pop is true.
        if (queue.Count > 0 && pop)
        {
            DisplayObjectContainer container = queue[0];
            queue.RemoveAt(0);
            pop = false;
            // popNext is handed to CR with fade-in plus delay plus 0.1, e.g. 1 + 0.5 + 0.1 = 1.6
            // with the defaults.
            CR.getInstance().startCoroutine(popNext, fadeInTimes[container] + delayTimes[container] + 0.1f, false);
            // Starting just above 0 keeps the removal check below from discarding the message
            // before it fades in.
            container.alpha = .01f;
            Tween.to(container, fadeInTimes[container], new object[]{"alpha", 1f, "delay", delayTimes[container]});
            container.y = lastY;
            lastY += LINE_GAP;
            messages.addChild(container);
            list.Add(container);
            // Scrolls the whole stack up by one line. With the default start the first message
            // sits at 100 and the container at -50, so the newest line shows at 50.
            Tween.to(messages, 0.5f, new object[]{"y", messages.y - LINE_GAP, "delay", delayTimes[container]});
        }
        // Walks backwards so RemoveAt does not shift entries still to be visited.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            DisplayObjectContainer container = list[i];
            // Full alpha means the fade-in has finished; setting 0.99 makes sure the 3-second
            // fade-out is started only once, after linger plus delay (2.5 seconds with the
            // defaults).
            if (container.alpha == 1)
            {
                container.alpha = 0.99f;
                Tween.to(container, 3, new object[]{"alpha", 0f, "delay", lingerTimes[container] + delayTimes[container]});
            }
            // Fully faded messages are dropped from the list and from the display.
            if (container.alpha <= 0)
            {
                list.RemoveAt(i);
                messages.removeChild(container);
            }
        }
    }

    /// <summary>
    /// Reopens the gate so enterFrameHandler can release the next queued message.
    /// </summary>
    private IEnumerator popNext()
    {
        pop = true;
        yield return null;
    }
}
