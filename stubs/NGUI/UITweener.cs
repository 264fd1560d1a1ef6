// Stand-in for NGUI's UITweener: the shared clock of the tweens, run on unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    int direction = 1;

    public void PlayForward()
    {
        Play(1);
    }

    public void PlayReverse()
    {
        Play(-1);
    }

    // Puts the tween at the start of its current direction and shows that state.
    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Apply(factor);
    }

    void Play(int dir)
    {
        direction = dir;
        enabled = true;
    }

    // An enabled tween plays in its direction; reaching the end disables it.
    protected void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + direction * step);
        Apply(factor);
        if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
        {
            enabled = false;
        }
    }

    protected abstract void Apply(float f);
}
