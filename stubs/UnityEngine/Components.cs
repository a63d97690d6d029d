// A plain stand-in of the Unity engine (not Unity): the components, devices and services the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    /// <summary>A fixed screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// Unity reports the real window size; here it is always 1920 by 1080.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>The mouse or finger, as the host reports it before each frame.</summary>
    public static class Input
    {
        static bool _held, _down;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is ever held or pressed here; Unity reports the other buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;

        public static void SetMouse(Vector3 position, bool held)
        {
            _down = held && !_held;
            _held = held;
            mousePosition = position;
        }
    }

    public static class Application
    {
        /// <summary>Where Unity keeps a Linux player's data; tests point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", "Game");

        public static void Quit() => Engine.Quit();
    }

    /// <summary>Integers kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string _file;
        static Dictionary<string, int> _values;

        static Dictionary<string, int> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "prefs");
                // Application.persistentDataPath is read-only in Unity; here, changing it makes
                // the next access load the new folder's file and drops values not yet saved.
                if (_file == file) return _values;
                _file = file;
                _values = File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
                return _values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value;

        /// <summary>
        /// Values reach the file only here; unlike Unity, quitting does not save them.
        /// </summary>
        public static void Save()
        {
            var values = Values;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(_file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Every operation reports done at once; Unity's becomes done only once the load finishes.
        /// </summary>
        public bool isDone => true;
    }

    /// <summary>A pinhole camera over the fixed screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        float Focal => Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + p.x / p.z * Focal, Screen.height / 2f + p.y / p.z * Focal, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = new Vector3((position.x - Screen.width / 2f) * position.z / Focal,
                (position.y - Screen.height / 2f) * position.z / Focal, position.z);
            return transform.position + transform.rotation * p;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Holds the parameters it is given; the clips themselves belong to the host.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        /// <summary>
        /// The trigger stays set until it is overwritten, as no transition consumes it the way
        /// Unity's does.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) ? (float)v : 0;
        public bool GetTrigger(string name) => GetBool(name);
    }

    /// <summary>Linear between keys; 0 with none.</summary>
    public class AnimationCurve
    {
        readonly List<(float time, float value)> _keys = new List<(float, float)>();

        public int AddKey(float time, float value)
        {
            _keys.Add((time, value));
            _keys.Sort();
            return _keys.IndexOf((time, value));
        }

        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Count; i++)
                if (time <= _keys[i].time)
                    return Mathf.Lerp(_keys[i - 1].value, _keys[i].value, (time - _keys[i - 1].time) / (_keys[i].time - _keys[i - 1].time));
            return _keys[^1].value;
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Only two BoxColliders can overlap here; any other pair never does, whereas Unity tests
        /// every collider shape.
        /// </summary>
        internal virtual bool Overlaps(Collider other) => false;
    }

    /// <summary>A box along the world axes; rotation and scale are ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Overlaps(Collider other)
        {
            if (other is not BoxCollider box) return false;
            Vector3 d = transform.position + center - box.transform.position - box.center, s = (size + box.size) / 2;
            return MathF.Abs(d.x) < s.x && MathF.Abs(d.y) < s.y && MathF.Abs(d.z) < s.z;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>One scene, always loaded: enough for the game's unused scene-loading coroutine.</summary>
    public static class SceneManager
    {
        static Scene _active = new Scene { name = "Main" };
        public static Scene GetActiveScene() => _active;
        public static Scene GetSceneByName(string name) => new Scene { name = name };
        public static bool SetActiveScene(Scene scene) { _active = scene; return true; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => new AsyncOperation();
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => new AsyncOperation();
    }
}
