/*
 * Plays the intro video while a progress marker loops between two scene points, then moves on to
 * the Authorization scene. Start pauses the video, starts the marker tween, hooks the video events
 * and plays. When preparation completes, the loading window is hidden and the tween is reset. The
 * end of the video, a video error and the skip button all lead to LoadNextScene_Authorization,
 * which uses isLoadingNextScene so the scene load starts only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;


public class PreloaderManager : MonoBehaviour
{
    public GameObject progress;

    public GameObject startObject;
    public GameObject endObject;

    public GameObject secondCamera;

    public GameObject win;
    
    public float timeMoveProgress = 0.5f;

    private VideoPlayer videoPlayer;

    private Vector3 startPos;
    private Vector3 endPos;

    private LTDescr loadAnim;

    private bool isLoadingNextScene;


    void Awake()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.Portrait;
    }



    void Start()
    {
        videoPlayer = secondCamera.GetComponent<VideoPlayer>();
        videoPlayer.Pause();

        startPos = startObject.transform.position;
        endPos = endObject.transform.position;

        MoveProgress();

        // Keeps the video and tween running while the app is not in focus.
        Application.runInBackground = true;

        // Looping is on, but loopPointReached still fires when the first pass ends, so the scene
        // changes after one play unless skipped earlier.
        videoPlayer.isLooping = true;
        videoPlayer.loopPointReached += EndPlayVideo;
        videoPlayer.prepareCompleted += EndLoadVideo;
        videoPlayer.errorReceived += ErrorVideoPlayer;

        videoPlayer.Play();
        
    }

    // Если ошибка проигрывания видео перейти на авторизацию
    void ErrorVideoPlayer(VideoPlayer source, string message)
    {
        Debug.Log("Error load video...");
        LoadNextScene_Authorization();
    }

    void EndLoadVideo(VideoPlayer vp)
    {
        
        win.SetActive(false);
        loadAnim.reset();
    }


    void EndPlayVideo(VideoPlayer vp = null)
    {
        LoadNextScene_Authorization();
    }


    public void OnPressSkipBTN()
    {
        EndPlayVideo();
    }

    /// <summary>
    /// Each finished tween resets the marker to startPos and starts a new one through
    /// setOnComplete, so the move repeats; loadAnim always holds the newest tween.
    /// </summary>
    void MoveProgress()
    {
        
        progress.transform.position = startPos;

        loadAnim = LeanTween.move(progress, endPos, timeMoveProgress);
        loadAnim.setOnComplete(MoveProgress);
    }

    void LoadNextScene_Authorization()
    {
        // The skip, the end of the video and its error may all come; only the first loads.
        if (isLoadingNextScene)
        {
            return;
        }
        isLoadingNextScene = true;
        loadAnim.reset();
        // Turning looping off keeps the video from restarting while the next scene loads.
        videoPlayer.isLooping = false;
        win.SetActive(false);      
        Debug.Log("Load Authorization scene...");
        SceneManager.LoadSceneAsync("Authorization");
    }


}
