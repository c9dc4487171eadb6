// Stand-in for the Unity engine, not Unity itself: the camera, 2D physics, sprites, resources,
// saved values, sound and UI components, as far as the scripts in src/ call them. Nothing is drawn
// or heard; Play, SetTrigger and Vibrate print one line of what would happen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Here the first Camera found is main, whatever its tag; Unity returns only an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>Orthographic, centred on the camera, the screen's height covering 2 x orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
        }

        internal Vector3 WorldToScreenPoint(Vector2 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return new Vector3((position.x - transform.position.x) / unit + Screen.width / 2f, (position.y - transform.position.y) / unit + Screen.height / 2f, 0);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;

        /// <summary>
        /// Centred on the position with the sprite's unscaled size, ignoring the pivot and scale
        /// that Unity's bounds include.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, sprite.rect.size / sprite.pixelsPerUnit);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>Half width, half height and corner radius, centred on the object.</summary>
        internal virtual Vector3 Shape => Vector3.zero;

        /// <summary>Whether a shape (Shape's form) centred on point overlaps this collider.</summary>
        internal bool Touches(Vector2 point, Vector3 other)
        {
            Vector3 s = Shape + other;
            float dx = MathF.Abs(point.x - transform.position.x), dy = MathF.Abs(point.y - transform.position.y);
            float qx = MathF.Max(dx - s.x, 0), qy = MathF.Max(dy - s.y, 0);
            return s.z > 0 ? qx * qx + qy * qy < s.z * s.z : dx < s.x && dy < s.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector3 Shape => new Vector3(size.x / 2, size.y / 2, 0);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector3 Shape => new Vector3(0, 0, radius);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public static class Physics2D
    {
        /// <summary>The nearest collider along the ray within distance, found in steps of 1/1000 unit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            List<Collider2D> colliders = Engine.Colliders();
            Vector2 step = direction / Vector2.Distance(Vector2.zero, direction) * 0.001f;
            for (int i = 0; i * 0.001f <= distance; i++)
            {
                // The first collider in object order that touches a sample point wins, with points
                // 1/1000 apart, so a thinner collider can be missed; Unity's cast is exact.
                Collider2D hit = colliders.FirstOrDefault(c => c.Touches(origin + step * i, Vector3.zero));
                if (hit != null)
                {
                    return new RaycastHit2D { collider = hit };
                }
            }
            return new RaycastHit2D();
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>The game has no 3D colliders, so a 3D ray finds nothing.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { name = texture.name + " " + rect.position, texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Read<T>(Path.Combine(Folder, path + ".png"));

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Path.Combine(Folder, path), "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(Read<T>).ToArray();
        }

        /// <summary>A PNG file as a Texture2D, or as a Sprite over the whole of it; the size is read from its header.</summary>
        static T Read<T>(string file) where T : Object
        {
            if (!File.Exists(file))
            {
                return null;
            }
            byte[] png = File.ReadAllBytes(file);
            var texture = new Texture2D(png[18] << 8 | png[19], png[22] << 8 | png[23]) { name = Path.GetFileNameWithoutExtension(file) };
            if (typeof(T) == typeof(Texture2D))
            {
                return texture as T;
            }
            Sprite sprite = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(texture.width, texture.height)), Vector2.zero);
            sprite.name = texture.name;
            return sprite as T;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file != null)
            {
                // Every set rewrites the file at once, while Unity writes saved values on
                // PlayerPrefs.Save or on quit.
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }

        /// <summary>Keeps the values in path (key=value lines) from now on; null keeps none.</summary>
        internal static void Open(string path)
        {
            values.Clear();
            file = path;
            if (File.Exists(path ?? ""))
            {
                foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('=')))
                {
                    values[line[0]] = line[1];
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Debug.Log("[audio] " + clip?.name);
        }

        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Debug.Log("[animator] " + name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and true is returned, while Unity returns false for a name that
            // is not an exposed parameter.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unity clamps the value to minValue..maxValue and raises onValueChanged; here it is a
        /// plain field.
        /// </summary>
        public float value;
    }

    /// <summary>At the start of each frame places its active children row by row, one cell apart, rows going down.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount;
        public Vector2 cellSize = Vector2.one;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static int current = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.requestedScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = current };

        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        internal static void Unloaded() => sceneUnloaded?.Invoke(GetActiveScene());

        internal static void Clear()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            current = -1;
        }
    }
}

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this UnityEngine.Component component) where T : UnityEngine.Component
        {
            return component.gameObject.AddComponent<T>();
        }
    }
}
