/*
 * Moves this UI element between two anchored positions depending on whether any watched object or
 * image is showing. Each frame Update asks IsSomeObjectActive, and _isTopPosition remembers the
 * last position applied, so anchoredPosition is written only when the state flips. Setting isDebug
 * forces a write every frame, so the test positions can be edited live.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangePositionTargetGameObject : MonoBehaviour
{
  [SerializeField]
  private GameObject[] targets;
  [SerializeField]
  private Image[] targetsImages;
  private bool _isTopPosition;
  private RectTransform _myRectTransform;
  public bool isDebug;
  public Vector3 test_anchoredPosition_up;
  public Vector3 test_anchoredPosition_down;
  [SerializeField]
  private float bottomPosition = 15f;

  private void Awake()
  {
    this._myRectTransform = this.GetComponent<RectTransform>();
  }

  private void Update()
  {
    if (this.IsSomeObjectActive())
    {
      // Skips the write when already up; with isDebug set, the position is reapplied every frame.
      if (this._isTopPosition && !this.isDebug)
        return;
      this._isTopPosition = true;
      this._myRectTransform.anchoredPosition = this.test_anchoredPosition_up;
    }
    else
    {
      if (!this._isTopPosition && !this.isDebug)
        return;
      this._isTopPosition = false;
      this._myRectTransform.anchoredPosition = this.test_anchoredPosition_down;
    }
  }

  /// <summary>
  /// Objects count by their own active flag (activeSelf), even when a parent hides them; images
  /// count when the component is enabled. Empty arrays give false.
  /// </summary>
  private bool IsSomeObjectActive()
  {
    for (int index = 0; index < this.targets.Length; ++index)
    {
      if (this.targets[index].activeSelf)
        return true;
    }
    for (int index = 0; index < this.targetsImages.Length; ++index)
    {
      if (this.targetsImages[index].enabled)
        return true;
    }
    return false;
  }
}
