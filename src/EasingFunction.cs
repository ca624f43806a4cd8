/*
 * Tween curves that map a progress value to a float from start to end: 0 gives start and 1 gives
 * end, and the In, Out and InOut forms shape the beginning, the finish or both. Elastic and Back
 * go beyond the range before settling, and Bounce reaches end in shrinking arcs. Linear and Spring
 * interpolate directly, while most of the others first turn end into the change (end - start) and
 * then scale it.
 */
using System;

// The eases ObjectMovement, ObjectScaling and AlphaFade call (Robert Penner's), each from start (value 0) to end (value 1).
public static class EasingFunction
{
    public static float Linear(float start, float end, float value)
    {
        return start + (end - start) * value;
    }

    public static float Spring(float start, float end, float value)
    {
        // Spring clamps progress, so values below 0 or above 1 give exactly start or end; the
        // other curves do not clamp, and Quad, for example, extrapolates past the range.
        value = Math.Clamp(value, 0f, 1f);
        value = (MathF.Sin(value * MathF.PI * (0.2f + 2.5f * value * value * value)) * MathF.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
        return start + (end - start) * value;
    }

    public static float EaseInQuad(float start, float end, float value)
    {
        end -= start;
        return end * value * value + start;
    }

    public static float EaseOutQuad(float start, float end, float value)
    {
        end -= start;
        // At progress 0.5 this gives -change·0.5·(-1.5) = 0.75 of the change, so the motion is
        // fast early and slow at the end.
        return -end * value * (value - 2) + start;
    }

    public static float EaseInOutQuad(float start, float end, float value)
    {
        // Doubling the progress splits the curve: below 1 it eases in over half the change, and
        // after that it eases out from the midpoint. For example, 0.25 becomes 0.5 and gives
        // 0.5·0.25 = 0.125 of the change.
        value /= .5f;
        end -= start;
        if (value < 1) return end * 0.5f * value * value + start;
        value--;
        return -end * 0.5f * (value * (value - 2) - 1) + start;
    }

    public static float EaseInElastic(float start, float end, float value)
    {
        // The bounds are returned directly because at progress 0 the formula gives about 2^-10 of
        // the change rather than exactly 0.
        if (value <= 0) return start;
        if (value >= 1) return end;
        end -= start;
        float p = 0.3f;
        float s = p / 4;
        value -= 1;
        return -(end * MathF.Pow(2, 10 * value) * MathF.Sin((value - s) * (2 * MathF.PI) / p)) + start;
    }

    public static float EaseOutElastic(float start, float end, float value)
    {
        if (value <= 0) return start;
        if (value >= 1) return end;
        end -= start;
        float p = 0.3f;
        float s = p / 4;
        return end * MathF.Pow(2, -10 * value) * MathF.Sin((value - s) * (2 * MathF.PI) / p) + end + start;
    }

    public static float EaseInOutElastic(float start, float end, float value)
    {
        if (value <= 0) return start;
        if (value >= 1) return end;
        end -= start;
        // The InOut variant stretches the period to 0.45 (1.5 times 0.3), since each half covers
        // only half the progress.
        float p = 0.3f * 1.5f;
        float s = p / 4;
        value *= 2;
        if (value < 1)
        {
            value -= 1;
            return -0.5f * (end * MathF.Pow(2, 10 * value) * MathF.Sin((value - s) * (2 * MathF.PI) / p)) + start;
        }
        value -= 1;
        return end * MathF.Pow(2, -10 * value) * MathF.Sin((value - s) * (2 * MathF.PI) / p) * 0.5f + end + start;
    }

    public static float EaseInBounce(float start, float end, float value)
    {
        end -= start;
        // Ease-in bounce is the out-bounce mirrored: it runs from 1 - value and is subtracted from
        // the change.
        return end - EaseOutBounce(0, end, 1f - value) + start;
    }

    public static float EaseOutBounce(float start, float end, float value)
    {
        end -= start;
        // Four parabola segments split at 1/2.75, 2/2.75 and 2.5/2.75. Because 7.5625 is 2.75
        // squared, the first segment reaches exactly 1 at its end, and the later ones rise from
        // 0.75, 0.9375 and 0.984375 back to 1.
        if (value < (1 / 2.75f))
        {
            return end * (7.5625f * value * value) + start;
        }
        else if (value < (2 / 2.75f))
        {
            value -= (1.5f / 2.75f);
            return end * (7.5625f * value * value + .75f) + start;
        }
        else if (value < (2.5 / 2.75))
        {
            value -= (2.25f / 2.75f);
            return end * (7.5625f * value * value + .9375f) + start;
        }
        else
        {
            value -= (2.625f / 2.75f);
            return end * (7.5625f * value * value + .984375f) + start;
        }
    }

    public static float EaseInOutBounce(float start, float end, float value)
    {
        end -= start;
        // Each half uses the bounce at double speed and half height, and the second half is lifted
        // by half the change.
        if (value < 0.5f) return EaseInBounce(0, end, value * 2) * 0.5f + start;
        return EaseOutBounce(0, end, value * 2 - 1f) * 0.5f + end * 0.5f + start;
    }

    public static float EaseInBack(float start, float end, float value)
    {
        end -= start;
        // s sets how far the curve goes past the range; a larger s goes further.
        float s = 1.70158f;
        return end * value * value * ((s + 1) * value - s) + start;
    }

    public static float EaseOutBack(float start, float end, float value)
    {
        float s = 1.70158f;
        end -= start;
        value = value - 1;
        return end * (value * value * ((s + 1) * value + s) + 1) + start;
    }

    public static float EaseInOutBack(float start, float end, float value)
    {
        float s = 1.70158f;
        end -= start;
        value /= .5f;
        if (value < 1)
        {
            // The InOut form scales s by 1.525, because each half covers only half the progress.
            s *= 1.525f;
            return end * 0.5f * (value * value * (((s) + 1) * value - s)) + start;
        }
        value -= 2;
        s *= 1.525f;
        return end * 0.5f * (value * value * (((s) + 1) * value + s) + 2) + start;
    }
}
