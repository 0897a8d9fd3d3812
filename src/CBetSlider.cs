/*
 * Caches the RectTransforms of the slider and its red background, and their starting rects, on
 * Awake; SetUISize resizes a RectTransform around its pivot.
 */
using UnityEngine;
using UnityEngine.UI;

public class CBetSlider : MonoBehaviour
{
    public GameObject RedBackground;
    private RectTransform rectTransformSlider;
    private RectTransform rectTransformRed;
    private Rect startSliderRect;
    private Rect startRedRect;

    private void Awake()
    {
        rectTransformSlider = GetComponent<RectTransform>();
        rectTransformRed = RedBackground.GetComponent<RectTransform>();
        startSliderRect = rectTransformSlider.rect;
        startRedRect = rectTransformRed.rect;


    }
    public void Initialized(uint minBet, uint maxBet, uint balance)
    {
    }

    /// <summary>
    /// Moves each edge by its share of the size change so the pivot stays put: with pivot (0.5,
    /// 0.5), old width 100 and new width 140, offsetMin.x drops by 20 and offsetMax.x rises by 20.
    /// </summary>
    private void SetUISize(RectTransform trans, Vector2 newSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
    }
}
