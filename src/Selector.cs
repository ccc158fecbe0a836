/*
 * Holds an integer between minValue and maxValue that a back button and a forward button step by
 * one. Each step wraps around or clamps at the ends, and every change dispatches valueChanged with
 * the new value.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class Selector {

	public int currentValue = 0;
	public bool disabled = false;
	public bool wrap = true;

	private int minValue;
	private int maxValue;

	public Signal valueChanged = new Signal();

	public Selector(TinyKeepButton backButton, TinyKeepButton forwardButton, int minValue, int maxValue) {
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.currentValue = minValue;

		backButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			// While disabled, clicks do nothing. Otherwise a click always dispatches, even when
			// clamping leaves the value unchanged.
			if (!disabled) {
				this.currentValue--;
				if (this.currentValue < this.minValue) {
					// Example: with min 0, max 3 and wrap on, stepping back from 0 gives -1, which
					// becomes 3. With wrap off it stays at 0.
					if (this.wrap) {
						this.currentValue = this.maxValue;
					} else {
						this.currentValue = this.minValue;
					}
				}
				this.valueChanged.dispatch(this.currentValue);
			}
		});
		forwardButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			if (!disabled) {
				this.currentValue++;
				if (this.currentValue > this.maxValue) {
					if (this.wrap) {
						this.currentValue = this.minValue;
					} else {
						this.currentValue = this.maxValue;
					}
				}
				this.valueChanged.dispatch(this.currentValue);
			}
		});
	}

	/// <summary>
	/// This sets the value without checking the range or disabled, and always dispatches.
	/// </summary>
	public void setValue(int val) {
		this.currentValue = val;
		this.valueChanged.dispatch(val);
	}
}
