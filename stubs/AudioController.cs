// Stand-in for the Audio Toolkit's AudioController. There is no sound device here: it keeps what is playing
// (one music at a time) and prints each change as a line, so that a run shows what would be heard.
using System;
using System.Collections.Generic;

public static class AudioController
{
    private static HashSet<string> playing = new HashSet<string>();
    private static string music;

    public static void Play(string _audioID) { playing.Add(_audioID); Console.WriteLine("audio: play " + _audioID); }

    public static void Stop(string _audioID) { if(playing.Remove(_audioID)) { Console.WriteLine("audio: stop " + _audioID); } }

    public static void PlayMusic(string _audioID) { music = _audioID; Console.WriteLine("audio: music " + _audioID); }

    public static void StopMusic() { if(music != null) { Console.WriteLine("audio: music stopped"); } music = null; }

    public static bool IsPlaying(string _audioID) { return playing.Contains(_audioID) || music == _audioID; }

    public static void StopAll() { playing.Clear(); music = null; }
}
