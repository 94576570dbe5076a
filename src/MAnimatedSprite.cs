/*
 * Animates a sprite by swapping the SpriteRenderer's sprite, either over a contiguous frame range
 * or along an explicit list of frame numbers. The play overloads set up state, and Update advances
 * it from accumulated time, with showCurrentFrame writing the sprite. Callers use 1-based frame
 * numbers, while _current holds a 0-based index into frames. When a one-shot run ends,
 * completeOnce stops playback and fires the stored callback.
 */
using UnityEngine;

public class MAnimatedSprite : MSprite
{
	public float fps = 12;
	public int firstFrame = -1;
	public int lastFrame = -1;

	private SpriteRenderer sr;
	public Sprite[] frames;
	public int[] framesSequence;

	public bool playing;
	public bool once;
	public bool paused;
	Func _complete;

	int _current;
	int _startFrame;
	int _endFrame;
	int _framesTotal;
	Sprite _currentFrame;

	float time;  
	int[] sequence;

	void Start() {
        sr = GetComponent<Renderer>() as SpriteRenderer;

		_current = 0;
	}

	void Update () {
		if (paused || !playing)
			return;

		time += Time.deltaTime;
		  
		if(sequence != null) {
			int i = (int)(time * fps);
			// Sequence mode indexes the list by elapsed frames: sequence {1,3,5} at 12 fps after
			// 0.2 s gives i = 2, so frame 5 (index 4) is shown.
			i = i % sequence.Length;
			if(_current != sequence[i] - 1) {
				// Ends the run when a one-shot sequence is on its last entry's frame, or when the
				// entry lies outside 1..frames.Length.
				if(_current == sequence[sequence.Length - 1] - 1 && once || sequence[i] < 1 || sequence[i] > frames.Length) {
					sequence = null;
					completeOnce();
					return;
				} 
				_current = sequence[i] - 1;
			}
		} else {
			int i = (int)(time * fps);
			// Range mode wraps the elapsed frame count over the range: start 1, end 4 at 12 fps
			// after 0.5 s gives 6 % 4 = 2, so index 2 (frame 3).
			i = i % (_endFrame - _startFrame + 1);
			if(_current != _startFrame + i) {
				if(_current == _endFrame && once) {
					completeOnce();
					return;
				} 
				_current = _startFrame + i;
			}           
		}
		showCurrentFrame();
	}
    public int currentFrame
    {
        get
        {
            return _current + 1;
        }
    }
    public int framesTotal
    {
        get
        {
            return frames.Length;
        }
    }


    public void play(int startFrame = 1, int endFrame = -1, bool once = false, Func complete = null)
    {
        // Stopping without completion means a previously stored callback is dropped, not fired.
        stop();
        sequence = null;
        time = 0;

        _startFrame = startFrame - 1;
        // An endFrame of zero or less means play through to the last frame.
        _endFrame = endFrame <= 0 ? frames.Length - 1 : endFrame - 1;
        this.once = once;
        _complete = complete;

        _current = _startFrame;
        showCurrentFrame();
        playing = true;
    }

    public void play(int[] frames, bool once = false, Func complete = null)
	{
		stop();

		// The range overload called below clears sequence, so it is set again afterwards and
		// Update follows the sequence. An invalid first entry returns before playing starts.
		this.sequence = frames;
		if(sequence == null || sequence.Length == 0 || sequence[0] < 1 || sequence[0] > this.frames.Length) return;
		
		this._current = sequence[0] - 1;
		this.play(this._current + 1, -1, once, complete);
		this.sequence = frames;
	}

	public void stop(bool complete = false)
	{
		playing = false;
		if(complete) completeOnce();	
	}
	

	public void reset()
	{
		gotoAndStop(1);
	}

	public void gotoAndStop(int frame)
	{
		// Clamps into range: with 10 frames, 0 shows frame 1 and 99 shows frame 10. Playing is not
		// cleared, so a running animation replaces this frame at its next step.
		_current = Mathf.Max(Mathf.Min(frames.Length - 1, frame - 1), 0);
		showCurrentFrame();
	}
	
	void completeOnce()
	{
		playing = false;
		if(_complete != null) {
			// The callback is cleared before it is called, so a callback that starts a new play
			// keeps the new callback it passes.
			Func tempComplete = _complete;
			_complete = null;
			tempComplete(this);
		}
	}

	void showCurrentFrame()
	{
		if(frames == null || frames.Length == 0)return;
		// Skips the renderer write when the frame has not changed.
		if(_currentFrame == frames[_current])return;

		_currentFrame = frames[_current];
			
		if (_currentFrame != null && sr != null)
			sr.sprite = _currentFrame;
	}
	
	public delegate void Func(MAnimatedSprite target);

	public void dispose()
	{
		frames = null;
		sequence = null;
		Destroy(gameObject);
	}

	public void pause() => paused = true;
	
	public void resume() => paused = false;
}
