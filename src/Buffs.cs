/*
 * Keeps a vertical stack of buff icons for the HUD. When it is built, it replays the avatar's
 * saved buffs one stack at a time and may first grant an extra buff. addBuff creates one MovieClip
 * per graphicIndex and later adds of the same index only raise its stack count. New icons go below
 * the previous ones, and innerContainer is moved up by the same amount so the newest icon stays at
 * the container's origin.
 */
using UnityEngine;
using pumpkin.display;
using System.Collections.Generic;

public class Buffs {
	
	public DisplayObjectContainer container = new DisplayObjectContainer();
	public DisplayObjectContainer innerContainer = new DisplayObjectContainer();

	/// <summary>
	/// Y offset for the next new icon. Each icon moves it by its height minus 5, so neighbouring
	/// icons overlap by 5 px; for example, a 40 px icon moves the next one to 35.
	/// </summary>
	private float currentY;
	/// <summary>
	/// Keyed by graphicIndex, so buffs sharing a graphicIndex share one icon and keep the label
	/// text of the first one added.
	/// </summary>
	private Dictionary<int, MovieClip> currentBuffs = new Dictionary<int, MovieClip>();
	private Dictionary<MovieClip, int> stackedBuffs = new Dictionary<MovieClip, int>();
	/// <summary>
	/// New icons in the order they were created; showBuffLabels walks this list.
	/// </summary>
	List<MovieClip> buffs = new List<MovieClip>();

	public Buffs() {
		container.addChild(innerContainer);
		// Give player Dragon buff if they have unlocked it
		GameObject avatar = GameObject.Find("avatar");
		MobBehaviourController control = avatar.GetComponent<MobBehaviourController>();
		Appearance appearance = avatar.GetComponent<Avatar>().appearance;
		// Granted only in plus mode, and only when the stored "Dragon" preference equals the MD5
		// of "Dragon", the device uuid and a fixed suffix.
		if (PlayerPrefs.GetString("Dragon", "false") == MD5.sum("Dragon" + _TinyKeepMain.uuid + "DRAGON_UNLOCK_SALT_PLACEHOLDER") && appearance.plusMode) {
			Buff b = new Buff(18, 15, true);
			this.addBuff(b, false);
			control.activateBuff(b);
		}
		// Existing buffs
		foreach (Buff b in appearance.buffs) {
			// Each saved stack goes through addBuff separately, so three stacks rebuild the icon
			// as "x3" and call activateBuff three times; animate is false, so no messages are
			// posted.
			for (int i = 0; i < appearance.buffStacks[b]; i++) {
				this.addBuff(b, false);
				control.activateBuff(b);
			}
		}

		// Plus mode?
		if (appearance.plusMode) {
			Mob m = avatar.GetComponent<Mob>();
			// Plus mode replaces hp with the saved value and sets the HUD bar without animation.
			m.hp = appearance.plusModeHp;
			GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.hud.setHP(m.hp, m.maxHp, false);
		}
	}

	public void showBuffLabels(bool show) {
		foreach (MovieClip buff in buffs) {
			// Running fade tweens are removed first so the 8 second fade started in addBuff cannot
			// override the alpha set here.
			pumpkin.tweener.Tweener.removeTweens(buff.getChildByName<pumpkin.text.TextField>("buffLabel"));
			buff.getChildByName<pumpkin.text.TextField>("buffLabel").alpha = show ? 1 : 0;
		}
	}

	public void addBuff(Buff b, bool animate = true) {
		int graphicIndex = b.graphicIndex;
		MovieClip buff = null;
		if (!currentBuffs.ContainsKey(graphicIndex)) {
			buff = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BuffAsset");
			buff.stop();
			buff.gotoAndStop(graphicIndex);
			innerContainer.addChild(buff);
			buff.y = currentY;
			currentY += buff.height - 5;
			if (animate) {
				// The container slides up to -currentY, and the new label fades out over 2 s after
				// an 8 second delay.
				Tween.to(innerContainer, 0.5f, "y", -currentY, "delay", 0f);
				Tween.to(buff.getChildByName<pumpkin.text.TextField>("buffLabel"), 2f, "alpha", 0f, "delay", 8f);
			} else {
				innerContainer.y = -currentY;
				buff.getChildByName<pumpkin.text.TextField>("buffLabel").alpha = 0;
			}
			pumpkin.text.TextField stackLabel = buff.getChildByName<pumpkin.text.TextField>("stackLabel");
			// The stack label is nudged only once, when the icon is created, and stays blank until
			// a second stack arrives.
			stackLabel.x -= 2;
			stackLabel.y += 2;
			stackLabel.text = string.Empty;
			currentBuffs.Add(graphicIndex, buff);
			stackedBuffs.Add(buff, 1);
			buffs.Add(buff);
			pumpkin.text.TextField buffLabel = buff.getChildByName<pumpkin.text.TextField>("buffLabel");
			buffLabel.text = Strings.BUFF_NAMES[b.textIndex];
		} else {
			buff = currentBuffs[graphicIndex];
			// The count starts at 1 on creation, so the second add shows "x2".
			int stacks = stackedBuffs[buff];
			stacks++;
			stackedBuffs[buff] = stacks;
			buff.getChildByName<pumpkin.text.TextField>("stackLabel").text = "x" + stacks;
		}
		if (animate) {
			// Posted only for animated adds, with a "(BuffG,T)" prefix built from the graphic and
			// text indexes.
			MessageScreen.post("(Buff" + graphicIndex + "," + b.textIndex + ")" + Strings.BUFF_TEXT[b.textIndex], 1, 2, 0, false, 0, false, 1);
		}
	}
}
