/*
 * Keeps one lazily created instance that plays a single FMOD music event at a time, replacing the
 * previous one on each new request.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
public class MusicManager
{
    private static MusicManager _instance;
    public static MusicManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new MusicManager();                
            }
            return _instance;
        }
    }

    
    /// <summary>
    /// Set once the first event exists, so the first PlayMusic has nothing to stop or release.
    /// </summary>
    private bool _haveMusic;
    private EventInstance _currentMusic;

    /// <summary>
    /// Leaves the event unreleased; the next PlayMusic still releases it.
    /// </summary>
    public void Stop()
    {
        _currentMusic.stop(STOP_MODE.IMMEDIATE);
    }

    public void PlayMusic(string musicPath)
    {
        // An empty path leaves the current music playing.
        if (musicPath == string.Empty) return;

        if (_haveMusic)
        {
            _currentMusic.stop(STOP_MODE.IMMEDIATE);
            _currentMusic.release();
        }

        _haveMusic = true;
        _currentMusic = FMODUnity.RuntimeManager.CreateInstance(musicPath);
        _currentMusic.start();
    }
}
