// Stand-in for Unity's built-in components and physics: Renderer, Material, Texture, Collider (a
// box), TextMesh, AudioSource, AudioClip, ParticleSystem, Camera (orthographic) and Physics.Raycast.
// They keep the state the scripts set; nothing is drawn or played.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material
    {
        public Color color = Color.white;
        public Texture mainTexture;

        /// <summary>
        /// Both setters ignore propertyName: SetTexture always fills mainTexture and SetColor
        /// always fills color, where Unity sets the named shader property.
        /// </summary>
        public void SetTexture(string propertyName, Texture texture)
        {
            mainTexture = texture;
        }

        public void SetColor(string propertyName, Color value)
        {
            color = value;
        }

        internal Material Clone()
        {
            return (Material)MemberwiseClone();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// Nothing clears isPlaying in this stub; in Unity it turns false when the clip ends or
        /// Stop is called.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How long the particles of one Play live.</summary>
        public float duration = 1;
        float playTime = float.NegativeInfinity;
        bool playing;

        public bool isPlaying { get { return playing && IsAlive(); } }

        public void Play()
        {
            playing = true;
            playTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool IsAlive()
        {
            return Time.time - playTime < duration;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * HalfWidth, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * HalfWidth) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));
            return new Ray(origin, transform.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled box collider of an active object on a layer of the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var go in Engine.SceneObjects.Where(o => (layerMask & (1 << o.layer)) != 0))
            {
                var box = go.GetComponent<Collider>();
                if (box == null || !box.enabled)
                {
                    continue;
                }
                // The box is axis-aligned and ignores the object's scale and rotation, which Unity
                // applies to a BoxCollider; a ray starting inside a box hits it at distance 0,
                // while Unity skips colliders that contain the origin.
                float near = 0, far = maxDistance;
                Vector3 centre = go.transform.position;
                float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
                float[] c = { centre.x, centre.y, centre.z }, s = { box.size.x, box.size.y, box.size.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float lo = c[i] - s[i] / 2, hi = c[i] + s[i] / 2;
                    if (d[i] == 0)
                    {
                        if (o[i] < lo || o[i] > hi)
                        {
                            near = float.PositiveInfinity;
                        }
                        continue;
                    }
                    float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near, point = origin + direction * near };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
