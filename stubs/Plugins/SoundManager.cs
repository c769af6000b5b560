// Stand-in for the SoundManager plug-in: music and SFX volumes. There is no audio device, so PlaySFX
// prints the clip it would play with its volume and pitch.
using System;
using System.Globalization;
using UnityEngine;

public static class SoundManager
{
    static float musicVolume = 1, sfxVolume = 1;

    public static void SetVolumeMusic(float volume) { musicVolume = volume; }
    public static void SetVolumeSFX(float volume) { sfxVolume = volume; }
    public static float GetVolumeMusic() { return musicVolume; }
    public static float GetVolumeSFX() { return sfxVolume; }

    public static void PlaySFX(AudioClip clip, bool loop, float delay, float volume, float pitch, Vector3 location, Action runOnEndFunction,
        SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0, float duckPitch = 1)
    {
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1:0.##} pitch {2:0.##}", clip.name, volume, pitch));
    }
}
