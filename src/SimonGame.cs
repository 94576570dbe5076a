/*
 * Runs a three-stage memory game on a panel of buttons. The inner Core class picks a random
 * three-button sequence and hands out its prefixes of length one, two and three as stages.
 * SimonGame replays each stage by blinking SelectImages, then feeds player clicks back into Core.
 * A solved stage lights a lamp and moves to the next; a wrong click costs time on the TimerBomb
 * and restarts with a new Core; solving the third stage raises onGameComplete. The shared
 * _workingCoroutine flag blocks clicks while a replay or a game-over wait runs.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SimonGame : MonoBehaviour
{
    [SerializeField]
    private RectTransform _panelButtons;
    [SerializeField]
    private PanelLamps _panelLamps;
    [SerializeField]
    private float _timeForfeit = 15;
    [SerializeField]
    private float _deleayStart = 1;

    [SerializeField]
    private GameObject _panelHint;
    [SerializeField]
    private GameObject _panelLock;

    List<UnityAction> _listActionOnCClick = new List<UnityAction>();

    private TimerBomb _timerBomb;
    private Core _game;
    /// <summary>
    /// True while a replay or game-over wait runs; OnClick ignores input while it is set.
    /// </summary>
    private bool _workingCoroutine;

    public UnityEvent onGameComplete = new UnityEvent();

    /// <summary>
    /// Buttons of the most recent stage, which ProcessGameOver uses to wait for their blinks.
    /// </summary>
    Transform[] _lastButtons;

    [ContextMenu("Complete")]
    public void InspectorComplete() => OnWinGame();

    void Start()
    {
        _timerBomb = FindObjectOfType<TimerBomb>();

        MakeActionsClick(_panelButtons);

        // Game time stays frozen until OnCliclTutorialBtn sets timeScale back to 1. WaitForSeconds
        // and the SelectImage fades both use scaled time, so nothing advances before then.
        Time.timeScale = 0;

        GetAllChildren();
    }

    private void GetAllChildren()
    {
        // Every object named "Button" below the hint panel gets a fixed label on its first child
        // Text.
        Transform[] children = _panelHint.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.name == "Button")
                if (child.GetComponentInChildren<Text>() != null)
                    child.GetComponentInChildren<Text>().text = "了解";
        }
    }

    public void StartGame()
    {
        // _game is assigned before Core.StartGame because that call raises onNextStage
        // synchronously, and OnNextStage reads _game.Stage.
        _game = new Core();

        _game.onWinGame.AddListener(OnWinGame);
        _game.onGameOver.AddListener(OnGameOver);
        _game.onNextStage.AddListener(OnNextStage);
        _game.onNextItem.AddListener(OnNextItem);

        _game.StartGame(_panelButtons);
    }


    #region CallBacks
    void OnWinGame()
    {
        // Lights all three lamps and raises onGameComplete half a second later.
        StartCoroutine(ProgressUIUpdate(3, true));
    }

    void OnGameOver()
    {
        StartCoroutine(ProcessGameOver());
    }

    void OnNextStage(Transform[] buttons)
    {
        _lastButtons = buttons;
        _workingCoroutine = true;
        // The first call, coming from Core.StartGame, passes stage 0.
        StartCoroutine(ProgressUIUpdate(_game.Stage, buttons));
    }
    void OnNextItem(Transform button)
    { }


    void OnClick(Transform self)
    {
        if (_workingCoroutine || !_timerBomb.StatusDoneCorutineTimer)
            return;

        var simonImage = self.GetComponent<SelectImage>();


        // Disabling first makes OnEnable run again, so the blink restarts from the default colour
        // even if one was in progress.
        if (simonImage.enabled)
            simonImage.enabled = false;

        simonImage.enabled = true;


        _game.TryPlayerMove(self);
    }

    void MakeActionsClick(Transform panelButtons)
    {
        int countChild = panelButtons.childCount;

        for (int i = 0; i < countChild; i++)
        {
            var button = panelButtons.GetChild(i).GetComponent<Button>();
            // Each child needs a Button and a SelectImage; the added ButtonSender registers itself
            // on the Button in its own Start.
            var sender = button.gameObject.AddComponent<ButtonSender>();
            sender.onCLick.AddListener(OnClick);
            // Blinks start off, so no button lights before the first replay.
            button.gameObject.GetComponent<SelectImage>().enabled = false;
        }
    }

    void DisableAllBlink()
    {
        int countChild = _panelButtons.childCount;

        for (int i = 0; i < countChild; i++)
        {
            _panelButtons.GetChild(i).GetComponent<SelectImage>().enabled = false;
        }
    }

    #endregion

    #region Coroutine
    IEnumerator ProgressUIUpdate(int stage, Transform[] buttons)
    {
        // Reaching stage 1 means the first stage was solved, so the hint panel is hidden.
        if (_game.Stage == 1)
            if (_panelHint.activeSelf)
                _panelHint.gameObject.SetActive(false);

        // Stage 0, the first replay of a game, skips the pause and does not raise the lock panel.
        if (stage > 0)
        {
            yield return new WaitForSeconds(1.5f);
            _panelLock.SetActive(true);
            _workingCoroutine = true;
        }

        // Waits until every blink from the player's last clicks has turned itself off.
        while (_workingCoroutine == true)
        {
            _workingCoroutine = false;
            foreach (var button in buttons)
                if (button.GetComponent<SelectImage>().enabled == true)
                {
                    _workingCoroutine = true;
                    break;
                }
            yield return new WaitForEndOfFrame();
        }
        DisableAllBlink();
        // The lamps show the number of stages solved.
        _panelLamps.Progress = stage;
        yield return new WaitForSeconds(1);
        // Blinks the stage's buttons one at a time, waiting for each SelectImage to disable itself
        // before starting the next.
        for (int i = 0; i <= buttons.Length - 1; i++)
        {
            var simonImage = buttons[i].GetComponent<SelectImage>();
            simonImage.enabled = true;
            while (simonImage.enabled == true)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // Clicks are accepted again from here, while the lock panel stays up for another half
        // second.
        _workingCoroutine = false;
        yield return new WaitForSeconds(.5f);
        _panelLock.SetActive(false);
        yield return new WaitForSeconds(.5f);

    }

    IEnumerator ProgressUIUpdate(int newValue, bool isWinner)
    {
        _panelLamps.Progress = newValue;
        yield return new WaitForSeconds(.5f);
        if (isWinner)
            onGameComplete.Invoke();
    }

    IEnumerator ProcessGameOver()
    {
        // Set first so the loop runs at least once and clicks stay blocked during the wait.
        _workingCoroutine = true;

        while (_workingCoroutine == true)
        {
            _workingCoroutine = false;
            foreach (var button in _lastButtons)
                if (button.GetComponent<SelectImage>().enabled == true)
                {
                    _workingCoroutine = true;
                    break;
                }
            yield return new WaitForEndOfFrame();
        }

        // The timer takes the forfeit from the quest's time.
        yield return _timerBomb.DecreaseTime(_timeForfeit);

        // The old Core is released. StartGame builds a new one with a fresh random sequence and
        // starts replaying its first stage at once.
        Destroy(_game);

        StartGame();
        // Resets the lamps to 0.
        yield return ProgressUIUpdate(0, false);
    }
    #endregion
    public void OnCliclTutorialBtn()
    {
        Time.timeScale = 1;
    } 
    #region Core
    /// <summary>
    /// Holds the stage sequences and judges each click. It raises onNextStage with a stage's
    /// buttons in play order, onNextItem with the next expected button, onGameOver on a wrong click
    /// and onWinGame after the last stage.
    /// </summary>
    class Core : Object
    {
        public class NextStageEvent : UnityEvent<Transform[]> { }
        public class NextItemEvent : UnityEvent<Transform> { }

        private Stack<Stack<Transform>> _sequenceStack = new Stack<Stack<Transform>>();
        private Stack<Transform> _sequenceCurrent;
        private Transform lastTransform;

        public UnityEvent onWinGame = new UnityEvent();
        public UnityEvent onGameOver = new UnityEvent();
        public NextStageEvent onNextStage = new NextStageEvent();
        public NextItemEvent onNextItem = new NextItemEvent();

        private int _stage;

        public int Stage { get => _stage; }


        public void StartGame(Transform panelButtons)
        {
            // This needs at least 2 children for the do-while loops to end.
            int indexA = Random.Range(0, panelButtons.childCount);
            int indexB = 0;
            do
            {
                indexB = Random.Range(0, panelButtons.childCount);
            }
            while (indexA == indexB);

            // C is only kept different from B, so it may equal A: e.g. A=0, B=2, C=0 gives the
            // sequence 0, 2, 0.
            int indexC = 0;
            do
            {
                indexC = Random.Range(0, panelButtons.childCount);
            }
            while (indexC == indexB);

            Transform[] buttonsSequence = new[] { panelButtons.GetChild(indexA), panelButtons.GetChild(indexB), panelButtons.GetChild(indexC) };

            Stack<Transform> newStack = new Stack<Transform>();

            newStack = new Stack<Transform>();
            // Pushing in reverse puts buttonsSequence[0] on top, so both pops and ToArray yield
            // play order.
            newStack.Push(buttonsSequence[2]);
            newStack.Push(buttonsSequence[1]);
            newStack.Push(buttonsSequence[0]);
            // The longest stage is pushed first, so the one-button stage ends on top and is popped
            // first; the stages run A, then A B, then A B C.
            _sequenceStack.Push(newStack);


            newStack = new Stack<Transform>();
            newStack.Push(buttonsSequence[1]);
            newStack.Push(buttonsSequence[0]);
            _sequenceStack.Push(newStack);

            newStack = new Stack<Transform>();
            newStack.Push(buttonsSequence[0]);
            _sequenceStack.Push(newStack);


            _sequenceCurrent = _sequenceStack.Pop();
            onNextStage.Invoke(_sequenceCurrent.ToArray());
        }

        public void TryPlayerMove(Transform clickTransform)
        {
            // Each correct click pops the expected button; any other button ends the attempt.
            if (_sequenceCurrent.Peek() == clickTransform)
            {
                _sequenceCurrent.Pop();
                if (_sequenceCurrent.Count <= 0)
                {
                    // _stage counts solved stages, so it reaches 3 when the win fires.
                    _stage++;       // WIN
                    if (_sequenceStack.Count == 0)
                        onWinGame.Invoke();
                    else
                    {
                        _sequenceCurrent = _sequenceStack.Pop();
                        onNextStage.Invoke(_sequenceCurrent.ToArray());
                    }
                }
                else
                    onNextItem.Invoke(_sequenceCurrent.Peek());

            }
            else
                onGameOver.Invoke();
        }
    }
    #endregion
}
