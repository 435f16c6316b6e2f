// Stand-in for what Unity draws and plays: Camera (orthographic projection for real, Render draws nothing),
// textures (blank pixels; EncodeToPNG hands on to StbImageWriteSharp), Material, Font, TextMesh,
// ParticleSystem, Animator, AudioSource, AudioClip. They keep the values they are given and do nothing else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine {

    public class Camera : Behaviour {
        public float orthographicSize = 5;
        /// <summary>The screen's size in pixels, set by the host.</summary>
        public int pixelWidth = 1080, pixelHeight = 1920;
        public RenderTexture targetTexture;

        /// <summary>
        /// Picks any enabled camera, without Unity's check for the MainCamera tag.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            // Ignores the camera's rotation, which Unity applies; with the defaults (size 5,
            // 1080×1920, aspect 0.5625) the screen corner (1080, 1920) maps to the camera position
            // plus (2.8125, 5).
            return new Vector3(c.x + (p.x / pixelWidth - .5f) * 2 * orthographicSize * aspect, c.y + (p.y / pixelHeight - .5f) * 2 * orthographicSize, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + .5f) * pixelWidth, ((p.y - c.y) / (2 * orthographicSize) + .5f) * pixelHeight, p.z - c.z);
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which renders the view into targetTexture or the screen;
        /// pixels stay blank.
        /// </summary>
        public void Render() { }
    }

    public enum TextureFormat { RGB24 }

    /// <summary>RGB pixels, row by row from the bottom.</summary>
    public class Texture : Object {
        public readonly int width, height;
        internal readonly byte[] pixels;

        protected Texture(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
    }

    public class RenderTexture : Texture {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) : base(width, height) { }

        /// <summary>
        /// Format and mip flag are ignored; pixels are always three bytes each.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

        /// <summary>Copies the rectangle of RenderTexture.active to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY) {
            for (int y = 0; y < (int)source.height; y++) {
                Array.Copy(RenderTexture.active.pixels, (((int)source.y + y) * RenderTexture.active.width + (int)source.x) * 3,
                    pixels, ((destY + y) * width + destX) * 3, (int)source.width * 3);
            }
        }

        public byte[] EncodeToPNG() {
            byte[] topDown = new byte[pixels.Length];
            for (int y = 0; y < height; y++) Array.Copy(pixels, y * width * 3, topDown, (height - 1 - y) * width * 3, width * 3);
            using (MemoryStream png = new MemoryStream()) {
                new ImageWriter().WritePng(topDown, width, height, ColorComponents.RedGreenBlue, png);
                return png.ToArray();
            }
        }
    }

    public class Material : Object {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color color) { colors[nameID] = color; }
    }

    public class Font : Object {
        public Font(string name) { this.name = name; }
    }

    public class TextMesh : Component {
        public string text = string.Empty;
        public float characterSize = 1;
    }

    public class ParticleSystem : Component {
        public bool isPlaying;
        float startSize = 1, startSpeedMultiplier = 1, duration = 1, startLifetimeMultiplier = 1;

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { isPlaying = true; }

        /// <summary>As in Unity, a struct that reads and writes its particle system.</summary>
        public struct MainModule {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float startSize { get { return system.startSize; } set { system.startSize = value; } }
            public float startSpeedMultiplier { get { return system.startSpeedMultiplier; } set { system.startSpeedMultiplier = value; } }
            public float duration { get { return system.duration; } }
            public float startLifetimeMultiplier { get { return system.startLifetimeMultiplier; } }
        }
    }

    public class Animator : Behaviour {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public float pitch = 1;
        /// <summary>Stand-in only: the clip of the last PlayOneShot.</summary>
        public AudioClip lastPlayed;

        /// <summary>
        /// Plays no sound; only remembers the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }
}
