// Stand-in for the video plug-in's MediaPlayerCtrl: no video is decoded. Load makes it ready on the
// next frame; Play shows a first frame, and the video ends a moment later.
using Stubs;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public delegate void VideoEnd();
    public delegate void VideoReady();
    public delegate void VideoFirstFrameReady();

    public event VideoEnd OnEnd;
    public event VideoReady OnReady;
    public event VideoFirstFrameReady OnVideoFirstFrameReady;

    const float length = 1f;
    string file;
    bool loaded;
    bool playing;
    float played = -1f;

    public void Load(string file)
    {
        this.file = file;
        loaded = true;
        Engine.Print("video: load " + file);
    }

    public void SetVolume(float volume)
    {
    }

    public void Play()
    {
        playing = true;
        Engine.Print("video: play " + file);
    }

    public void UnLoad()
    {
        playing = false;
    }

    void Update()
    {
        if (loaded)
        {
            loaded = false;
            OnReady?.Invoke();
        }
        else if (playing && played < 0f)
        {
            played = 0f;
            OnVideoFirstFrameReady?.Invoke();
        }
        else if (playing && (played += Time.deltaTime) >= length)
        {
            playing = false;
            Engine.Print("video: end " + file);
            OnEnd?.Invoke();
        }
    }
}
