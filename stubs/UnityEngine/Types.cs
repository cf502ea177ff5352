// Stand-in for the Unity engine's value types, attributes, camera, canvas, animator, audio and textures.
// Nothing is rendered or heard: what a player would see or hear is printed as one line.
using System;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));

        public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    /// <summary>Only the type: UserHeroStats.cs names it in an alias.</summary>
    public static class Random { }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Only a line is printed; Unity sets the trigger parameter for the state machine to
        /// consume.
        /// </summary>
        public void SetTrigger(string name) => Debug.Log(gameObject.name + " animator trigger: " + name);
    }

    public class AudioClip : Object { }

    public class Texture2D : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + " plays " + clip.name + (loop ? ", looping" : "") + ", volume " + volume);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log(name + " paused");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log(name + " stopped");
        }

        public void PlayOneShot(AudioClip sound) => Debug.Log(name + " plays once " + sound.name);
    }

    public static class WWW
    {
        /// <summary>URL encoding, a space as +.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
