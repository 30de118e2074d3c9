/*
 * Plays an intro video into a RawImage and moves to the MainMenu scene when the video ends or the
 * player presses a mouse button. Update polls the VideoPlayer each frame: once it is prepared the
 * image is shown with the video's texture, and once playback stops the scene change starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Video;
using UnityEngine.UI;
using Manager;

public class Intro : MonoBehaviour
{
    private VideoPlayer videoPlayer;
    [SerializeField] private RawImage m_VideoImage;

    private const float waitTime = 0.2f;
    private float currentTime = 0f;
    private bool isReady;

    void Start()
    {
        Application.runInBackground = true;
        // The VideoPlayer must be on the same GameObject, since Update reads it every frame.
        videoPlayer = GetComponent<VideoPlayer>();
    }

    void Update()
    {
        currentTime += Time.deltaTime;

        // Holding either button counts, not only a new press; the 0.2 s wait ignores input in the
        // first frames.
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            if (currentTime > waitTime)
            {
                LoadSceneManager.MoveScene(SceneManager.GetActiveScene().name, "MainMenu", false);
                return;
            }
        }

        if (isReady == false)
        {
            if (videoPlayer.isPrepared == true)
            {
                isReady = true;
                m_VideoImage.enabled = true;
                m_VideoImage.texture = videoPlayer.texture;
            }
        }
        else
        {
            if (videoPlayer.isPlaying == false)
            {
                LoadSceneManager.MoveScene(SceneManager.GetActiveScene().name, "MainMenu", false);
            }
        }
    }
}
