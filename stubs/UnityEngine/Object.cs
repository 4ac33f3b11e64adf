// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        // A GameObject leaves at the end of the frame, or once t seconds have passed; the earliest
        // call wins.
        public static void Destroy(Object obj, float t = 0) {
            if(obj is GameObject go) go.destroyAt = System.Math.Min(go.destroyAt, Time.time + t);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = Copy(original, null);
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name + (parent == null ? "(Clone)" : "")) {
                tag = original.tag, layer = original.layer, active = original.active
            };
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.SetParent(parent);
            foreach(Component c in original.components.Skip(1)) copy.components.Add(c.Clone(copy));
            foreach(Transform child in from.children) Copy(child.gameObject, to);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return Engine.All<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true, gone;
        internal float destroyAt = float.PositiveInfinity;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // Active in the hierarchy and not destroyed.
        internal bool live => !gone && active && (transform.parent == null || transform.parent.gameObject.live);

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        // Itself first, then the children depth first, disabled components included.
        public T[] GetComponentsInChildren<T>() {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.Objects.FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone(GameObject owner) {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if(c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        // Runs the routine at once up to its first yield; the engine resumes it from there.
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(new Engine.Routine { owner = this, routine = routine });
        }
    }

    // Keeps its place and turn relative to its parent, so children move and turn with it; scale
    // does not carry into the children's places.
    public class Transform : Component {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 position {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        // Setting it keeps the world position and rotation.
        public Transform parent {
            get => _parent;
            set {
                Vector3 pos = position;
                Quaternion rot = rotation;
                SetParent(value);
                position = pos;
                rotation = rot;
            }
        }

        internal void SetParent(Transform value) {
            _parent?.children.Remove(this);
            _parent = value;
            _parent?.children.Add(this);
        }
    }
}
