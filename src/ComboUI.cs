/*
 * Counts consecutive hits the player deals to NPCs and shows a sliding combo panel. Start
 * subscribes to NPCEventMaster's damage event, and each player-sourced hit calls
 * IncreaseComboCount, which resets a 3-second timer. Once the timer runs out, Update zeroes the
 * count and slides the panel back out. Instance is set in Awake for other callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboUI : MonoBehaviour
{
  private float _resetComboTimer;
  private float _resetComboTime = 3f;
  private int _comboCount;
  private bool _showComboPanel;
  private Text _comboText;
  private const string _comboKeyString = "Combo";
  public static ComboUI Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _comboText = this.GetComponentInChildren<Text>();
    NPCEventMaster.Instance.OnNPCDamaged += this.OnNPCDamaged;
    }

  private void OnNPCDamaged(CharLife charLife, GameObject source)
  {
    if (!source.CompareTag("Player"))
      return;
    this.IncreaseComboCount();
  }

  private void OnDestroy()
  {
    if (!NPCEventMaster.Instance)
      return;
    NPCEventMaster.Instance.OnNPCDamaged -= this.OnNPCDamaged;
  }

  private void Update()
  {
    if (this._resetComboTimer < this._resetComboTime)
    {
      this._resetComboTimer += Time.deltaTime;
    }
    else
    {
      // Runs every frame after the timeout, but ClosePanel is reached only once because it clears
      // _showComboPanel.
      this._comboCount = 0;
      if (!this._showComboPanel)
        return;
      this.ClosePanel();
    }
  }

  public void IncreaseComboCount()
  {
    ++this._comboCount;
    // The panel slides in only from the second hit on, so a single hit updates the text without
    // showing it.
    if (!this._showComboPanel && this._comboCount > 1)
    {
      this._showComboPanel = true;
      LeanTween.moveX(this.GetComponent<RectTransform>(), -120f, 0.3f);
    }
    this._resetComboTimer = 0.0f;
    this._comboText.text = "Combo X " + this._comboCount.ToString();
  }

  private void ClosePanel()
  {
    LeanTween.moveX(this.GetComponent<RectTransform>(), 185f, 0.3f).setDelay(1f);
    this._showComboPanel = false;
  }
}
