// Stand-in for the engine's runtime parts: time, input, screen, application, physics, camera, animation, particles, rendering and audio.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.frameDelta;
        public static float unscaledDeltaTime => Engine.unscaledDelta;
        public static float time => (float)Engine.time;
        public static int frameCount => Engine.frameCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None, Space, Escape, U }

    public static class Input
    {
        public static int touchCount => Engine.touches.Count;
        public static Touch GetTouch(int index) => Engine.touches[index];
        public static bool GetKeyDown(KeyCode key) => Engine.keysNow.Contains(key);
        /// <summary>
        /// Reports the same as GetKeyDown, true in any frame the key is pressed; Unity's GetKeyUp
        /// is true only in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => Engine.keysNow.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 whatever the window; Unity reports the actual screen or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
        public static string dataPath => AppContext.BaseDirectory;

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlanetGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName => Environment.GetEnvironmentVariable("GRAPHICS_DEVICE_NAME") ?? "Stand-in GPU";
    }

    public static class ScreenCapture
    {
        /// A blank PNG under persistentDataPath, written at the end of the frame.
        public static void CaptureScreenshot(string filename) =>
            Engine.screenshots.Add(Path.Combine(Application.persistentDataPath, filename));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Camera : Behaviour
    {
        /// The enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.Parts<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// Velocity changes at once by force / mass × fixedDeltaTime, so a force of 10 on mass 1
        /// adds 0.2. MovePosition and MoveRotation also set the transform at once. In Unity all of
        /// these take effect at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rotation) => this.rotation = rotation;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        Vector3[] ikPositions = new Vector3[4];
        Quaternion[] ikRotations = new Quaternion[4];
        float[] ikPositionWeights = new float[4], ikRotationWeights = new float[4];

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
        /// Forgets the parameters, as the engine's rebind returns them to their defaults.
        public void Rebind() => parameters.Clear();

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[(int)goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotations[(int)goal] = goalRotation;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeights[(int)goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeights[(int)goal] = value;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions[(int)goal];
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotations[(int)goal];
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPositionWeights[(int)goal];
    }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) => this.system = system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class Material : Object
    {
        public Material(string name = "Material") => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name = "Sprite") => this.name = name;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    /// Silent: a clip is its length in samples at a frequency.
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => samples / (float)frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        bool playing;
        double position, oneShotLeft;
        public float volume = 1;
        public bool loop;

        /// Another clip stops the source and puts the playhead at its start.
        public AudioClip clip
        {
            get => _clip;
            set
            {
                if (value == _clip) return;
                _clip = value;
                playing = false;
                position = 0;
            }
        }

        public int timeSamples { get => (int)position; set => position = value; }
        public bool isPlaying => playing || oneShotLeft > 0;
        public void Play() => playing = _clip != null;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShotLeft = Math.Max(oneShotLeft, clip.length);

        internal void Advance(float seconds)
        {
            oneShotLeft = Math.Max(0, oneShotLeft - seconds);
            if (!playing) return;
            position += seconds * _clip.frequency;
            if (position < _clip.samples) return;
            if (loop) position %= _clip.samples;
            else
            {
                playing = false;
                position = 0;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name and always answers true; Unity's SetFloat returns false for a name that
        /// is not an exposed parameter. GetFloat here finds only names that were set before.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
