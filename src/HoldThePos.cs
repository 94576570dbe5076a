/*
 * Completes the parent quest once a collider with CharParameters_Kostil has stayed inside this
 * trigger for `time` seconds. Entering starts the countdown, and leaving resets it to the value
 * captured in Start. A TextMesh under the parent, if found, shows the seconds left while facing
 * the main camera.
 */
using UnityEngine;

public class HoldThePos : MonoBehaviour
{
  public float time;
  private TextMesh tm;
  private float maxTime;
  private bool stay;

  private void Start()
  {
    this.maxTime = this.time;
    this.tm = this.transform.parent.GetComponentInChildren<TextMesh>();
    if (!this.tm)
      return;
    this.tm.text = string.Empty;
  }

  private void Update()
  {
    if (!this.stay)
      return;
    this.time -= Time.deltaTime;
    if (this.time < 0.0)
      this.GetComponentInParent<BaseQuest>().Completed(true);
    if (!this.tm)
      return;
    // The int cast truncates, so 2.7 seconds left shows as 2.
    this.tm.text = string.Empty + (int) this.time;
    this.tm.transform.LookAt(Camera.main.transform);
    this.tm.transform.Rotate(this.transform.forward, 180f);
  }

  private void OnTriggerEnter(Collider c)
  {
    if (!c.GetComponent<CharParameters_Kostil>())
      return;
    this.stay = true;
  }

  private void OnTriggerExit(Collider c)
  {
    if (!c.GetComponent<CharParameters_Kostil>())
      return;
    // Restores the starting duration, so a re-entry counts down from the full time again.
    this.time = this.maxTime;
    this.stay = false;
    if (!this.tm)
      return;
    this.tm.text = string.Empty;
  }
}
