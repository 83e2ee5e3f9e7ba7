/*
 * Shows a 0 to 1 fraction by scaling the bar's width.
 */
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] private RectTransform _bar;

    public virtual void SetProgress(float progress)
    {
        // Scales only x, so the bar is expected to be pivoted at the edge it grows from.
        _bar.localScale = new Vector3(progress, 1, 1);
    }
}
