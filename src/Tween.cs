using pumpkin.tweener;

/// <summary>
/// GUI property tweens ("alpha", "x", "y", "delay", "ease"), handed to the display list's
/// tweener, which runs in unscaled time and cancels them with Tweener.removeTweens.
/// </summary>
public class Tween {
	
	public static void to(object target, float duration, params object[] keyValues) {
		Tweener.addTween(target, duration, keyValues);
	}
}
