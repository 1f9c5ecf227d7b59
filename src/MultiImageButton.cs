/*
 * A button that tints every Graphic under its target graphic's parent together, not just the
 * target, using its color-tint settings.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiImageButton : Button
{
	Graphic[] m_graphics;

	protected Graphic[] Graphics {
		get {
			// Filled on first use and kept. Graphics added later are left out, and
			// GetComponentsInChildren also returns the parent's own Graphic while skipping
			// inactive children.
			if (m_graphics == null) {
				m_graphics = targetGraphic.transform.parent.GetComponentsInChildren<Graphic> ();
			}
			return m_graphics;
		}
	}

	protected override void DoStateTransition (SelectionState state, bool instant)
	{
		Color tintColor;
		switch (state) {
		case SelectionState.Normal:
			tintColor = colors.normalColor;
			break;
		case SelectionState.Highlighted:
			tintColor = colors.highlightedColor;
			break;
		case SelectionState.Pressed:
			tintColor = colors.pressedColor;
			break;
		case SelectionState.Disabled:
			tintColor = colors.disabledColor;
			break;
		default:
			// Any state not listed above is tinted black.
			tintColor = Color.black;
			break;
		}

		// Inactive buttons do no tinting. Among active ones, any transition other than ColorTint
		// throws.
		if (gameObject.activeInHierarchy) {
			switch (transition) {
			case Transition.ColorTint:
				ColorTween (tintColor * colors.colorMultiplier, instant);
				break;
			default:
				throw new System.NotSupportedException ();
			}
		}
	}

	void ColorTween (Color targetColor, bool instant)
	{
		// Graphics reads targetGraphic.transform, so without a target there is nothing to tint.
		if (targetGraphic == null) {
			return;			
		}
		foreach (Graphic graphic in Graphics) {
			// An instant transition uses a duration of 0. ignoreTimeScale is true, so fades still
			// run while Time.timeScale is 0, e.g. on a paused game.
			graphic.CrossFadeColor (targetColor, instant ? 0f : colors.fadeDuration, true, true);
		}
	}
}
