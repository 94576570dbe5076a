/*
 * Runs one blink of an Image each time the component is enabled: it fades toward a second colour,
 * holds there, fades back to the default colour and then disables itself. Other code starts a
 * blink by setting enabled and learns that it has finished when enabled turns false again. While
 * AccessTimeHide is true, the hold never ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectImage : MonoBehaviour
{
    [SerializeField]
    float _speedBlink = 2;

    Image _mainImage;

    [SerializeField]
    Color _defaultColor = Color.white;

    [SerializeField]
    Color _color2 = Color.white;

    [SerializeField]
    float _timeClose = 2;

    StateOnceBlink _stateOnceBlink;

    bool stateColor;

    float _lastTime;

    bool _accessTimeHide = false;

    /// <summary>
    /// While true, the held colour never times out, so the image stays at _color2.
    /// </summary>
    public bool AccessTimeHide { get => _accessTimeHide; set => _accessTimeHide = value; }

    // Use this for initialization
    void Start() => _mainImage = GetComponent<Image>();

    /// <summary>
    /// Disabling mid-blink snaps the image back to the default colour.
    /// </summary>
    private void OnDisable() => _mainImage.color = _defaultColor;

    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the Image is fetched here too.
        _mainImage = GetComponent<Image>();
        _mainImage.color = _defaultColor;
        _lastTime = 0;
        _stateOnceBlink = StateOnceBlink.Start;
    }

    // Update is called once per frame
    void Update()
    {

        switch (_stateOnceBlink)
        {
            case StateOnceBlink.Start:
                // Lerp by deltaTime*speed closes a fixed share of the gap each frame, about 3% at
                // speed 2 and 60 fps, so the colour only matches within CompareColor's tolerance.
                // It uses scaled time and stalls while Time.timeScale is 0.
                _mainImage.color = Color.Lerp(_mainImage.color, _color2, Time.deltaTime * _speedBlink);
                if (CompareColor(_mainImage.color, _color2))
                    if (!_accessTimeHide)
                    {
                        _lastTime += Time.deltaTime;
                        // Holds at _color2 for _timeClose seconds before fading back.
                        if (_lastTime >= _timeClose)
                        {
                            _lastTime = 0;
                            _stateOnceBlink = StateOnceBlink.End;
                        }
                    }
                break;

            case StateOnceBlink.End:
                _mainImage.color = Color.Lerp(_mainImage.color, _defaultColor, Time.deltaTime * _speedBlink);
                if (CompareColor(_mainImage.color, _defaultColor))
                {
                    _lastTime += Time.deltaTime;
                    // Turning off here is the completion signal that SimonGame polls.
                    enabled = false;
                    return;
                }
                break;
        }

    }

    /// <summary>
    /// Two colours match when each of r, g, b and a differ by at most 0.02.
    /// </summary>
    bool CompareColor(Color color1, Color color2)
    {
        if (Mathf.Abs(color1.r - color2.r) > .02f)
            return false;

        if (Mathf.Abs(color1.g - color2.g) > .02f)
            return false;

        if (Mathf.Abs(color1.b - color2.b) > .02f)
            return false;

        if (Mathf.Abs(color1.a - color2.a) > .02f)
            return false;


        return true;
    }

    /// <summary>
    /// Editor context-menu helper that copies the Image's current colour into the default colour.
    /// </summary>
    [ContextMenu("FillDefaultColor")]
    public void FillDefaultColor() => _defaultColor = GetComponent<Image>().color;

    enum StateOnceBlink { Start, End }
}
