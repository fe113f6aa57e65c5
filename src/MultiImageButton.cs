/*
 * Replaces Button's single-graphic transition with a tint of every active child Image, the
 * button's own Image included. The tint uses the state's color from the colors block, and instant
 * transitions fade in zero seconds. States not listed leave the colors as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiImageButton : Button
{
    Image[] TargetGraphics;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // The Images are collected once, on first use, so Images activated or added later are not
        // tinted.
        if (TargetGraphics == null) TargetGraphics = GetComponentsInChildren<Image>(false);
        switch (state)
        {
            case SelectionState.Normal:
                TintColor(colors.normalColor, instant);
                break;
            case SelectionState.Disabled:
                TintColor(colors.disabledColor, instant);
                break;
            case SelectionState.Pressed:
                TintColor(colors.pressedColor, instant);
                break;
            case SelectionState.Highlighted:
                TintColor(colors.highlightedColor, instant);
                break;
            default:
                break;
        }

    }
    void TintColor(Color color, bool instant)
    {
        float duration = instant ? 0f : colors.fadeDuration;
        for (int i = 0; i < TargetGraphics.Length; i++)
        {
            TargetGraphics[i].CrossFadeColor(color, duration, true, true);
        }

    }
}
