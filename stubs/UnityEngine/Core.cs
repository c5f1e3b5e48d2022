// Stand-in for the Unity engine (not Unity itself): objects, game objects, components, transforms
// and scripts, as far as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.Alive;

        // As in Unity, a destroyed object equals null and is false as a bool.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>The object leaves the scene at the end of this frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// Copies only the original's own components, and shallowly, so fields that point at
        /// objects keep pointing at the same ones. Unity also clones child objects and redirects
        /// references that point inside the copied hierarchy to the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var script in copy.components.OfType<MonoBehaviour>())
            {
                Engine.Call(script, "Awake");
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.scene.Add(this);
            }
        }

        /// <summary>An asset that is not in the scene until instantiated.</summary>
        internal static GameObject Prefab(string name) => new GameObject(name, false);

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool Alive => !destroyed && (transform.parent == null || transform.parent.gameObject.Alive);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>The active object of that name in the scene, or null.</summary>
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Alive => gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>A position and an angle about z, both kept relative to the parent.</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal Vector2 local;
        internal float localAngle;

        float ParentAngle => parent == null ? 0 : parent.rotation.angle;

        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return new Vector3(local.x, local.y, 0);
                }
                var origin = parent.position;
                var offset = local.Turned(ParentAngle);
                return new Vector3(origin.x + offset.x, origin.y + offset.y, 0);
            }
            set
            {
                var origin = parent == null ? new Vector3(0, 0, 0) : parent.position;
                local = new Vector2(value.x - origin.x, value.y - origin.y).Turned(-ParentAngle);
            }
        }

        public Quaternion rotation
        {
            get => new Quaternion { angle = localAngle + ParentAngle };
            set => localAngle = value.angle - ParentAngle;
        }

        /// <summary>Only z turns anything in this 2D stand-in.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localAngle += zAngle;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, and the routine is not tied to this script: it keeps running after the
        /// object is deactivated or destroyed. Unity returns a Coroutine and stops it in both
        /// cases.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }
}
