// Stand-in for UnityEngine (the Unity engine): renderers, materials, sprites, animator, sound and screenshots, all plain (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class AudioClip : Object { }

    /// <summary>Remembers what it is asked to play (see Played) and logs it.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Every Play and PlayOneShot, by clip name, in order.</summary>
        public static readonly List<string> Played = new List<string>();

        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Remember("Play", clip);
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("AudioSource.Stop " + clip?.name);
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot) => Remember("PlayOneShot", oneShot);

        static void Remember(string how, AudioClip c)
        {
            Played.Add(c?.name);
            Debug.Log("AudioSource." + how + " " + c?.name);
        }
    }

    public static class ScreenCapture
    {
        // A 1x1 transparent PNG.
        static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        /// <summary>Writes a blank placeholder PNG under that name, relative to the current directory.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Blank);
            Debug.Log("Screenshot " + Path.GetFullPath(filename));
        }
    }
}
