/*
 * Runs a loop of timed jobs and a persistent rating. Awake turns its child objects into spawn
 * points and loads the saved rating. Update spawns a job once the idle timer passes the interval,
 * counts down the job's time on the progress bar and takes a point off on timeout, while Complete
 * adds a point for a finished job. SetRating saves every change to PlayerPrefs and recolours the
 * display, and a rewarded ad can halve a negative rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobsGenerator : MonoBehaviour
{
    private Vector3[] points;

    public Transform messageDestrEnems, messageRatingProblem;
    public Image progress;
    public Text ratingText;

    public Transform[] prefs;

    public Image imageRat;

    public Sprite goodRat, badRat;

    /// <summary>
    /// The timer starts above the interval, so the first Update spawns a job at once. Later jobs
    /// wait until 50 seconds pass with no active job.
    /// </summary>
    float interval = 50, timer = 95;
    float timeForJob = 200, timeForJobCur = 200;

    Transform curJob;

    public static JobsGenerator inst;

    public static int rating;

    void Awake()
    {
        inst = this;

        points = new Vector3[transform.childCount];
        // Positions are copied before the children are destroyed, so the spawn points outlive
        // their markers.
        Transform[] children = new Transform[transform.childCount]; for (int i = 0; i < transform.childCount; i++) { points[i] = transform.GetChild(i).position; children[i] = transform.GetChild(i); }
        for (int i = 0; i < children.Length; i++) Destroy(children[i].gameObject);

        SetRating(PlayerPrefs.GetInt("SuperManRating"));
    }

    void SetRating(int i)
    {
        rating = i;

        PlayerPrefs.SetInt("SuperManRating", rating);

        // The rating is still saved when there is no display.
        if (ratingText == null) return;

        ratingText.text = "" + rating;

        if (rating < 0)
        {
            imageRat.sprite = badRat;
            ratingText.color = new Color(1, 0, 0, 1);
        }
        else
        {
            imageRat.sprite = goodRat;
            ratingText.color = new Color(0, 1, 0, 1);
        }
    }

    public void Complete()
    {
        curJob = null;
        messageDestrEnems.gameObject.SetActive(false);

        SetRating(rating + 1);

    }

    void Update()
    {
        if (curJob != null)
        {
            timeForJobCur -= Time.deltaTime;
            // This is the fraction of time left, e.g. 100 of 200 seconds fills half the bar.
            progress.fillAmount = timeForJobCur / timeForJob;
        }

        if (timeForJobCur < 0 && curJob != null)
        {
            // Once destruction finishes at frame end, curJob compares null in Unity, so the point
            // is taken off once per job.
            Destroy(curJob.gameObject);
            messageDestrEnems.gameObject.SetActive(false);

            SetRating(rating - 1);
        }



        if (timer > interval) timer = 0;
        else
        {
            if (curJob == null) timer += Time.deltaTime;
            return;
        }

        timeForJobCur = timeForJob;
        int i = Random.Range(0, 2);
        // Swaps 0 and 1, so each job type still has equal odds.
        if (i == 0) i = 1; else i = 0;

        if (i == 0)
        {
            messageDestrEnems.GetComponent<Text>().text = "Destroy Enemie";

            curJob = Instantiate(prefs[i], points[Random.Range(0, points.Length)], new Quaternion());
        }

        if (i == 1)
        {
            messageDestrEnems.GetComponent<Text>().text = "Stop The Car!";

            CarWayPoint[] wayPoints = FindObjectsOfType<CarWayPoint>();
            CarWayPoint wayPoint = wayPoints[Random.Range(0, wayPoints.Length)];

            curJob = Instantiate(prefs[i], wayPoint.transform.position, new Quaternion());
            curJob.LookAt(wayPoint.list_otm[0].transform.position);
            curJob.GetComponent<Rigidbody>().velocity = curJob.forward * 10;
        }
        messageDestrEnems.gameObject.SetActive(true);
        progress.fillAmount = timeForJobCur / timeForJob;
    }


    public void PromoLook()
    {
        if (AdsManager.Instance != null)
            AdsManager.Instance.ShowRewardedVideo(PromoLookCompleted);
    }

    private void PromoLookCompleted()
    {
        // Integer division truncates toward zero, e.g. -5 becomes -2.
        if (rating < 0) SetRating(rating / 2);

        MediatorUnityAnalytics.ShowRewardedVideo();

        messageRatingProblem.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

}
