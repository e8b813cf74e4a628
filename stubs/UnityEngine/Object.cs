// Stand-in for UnityEngine.Object: the base of every engine asset and component. A destroyed
// object compares equal to null, as in Unity.
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private int id = ++lastId;
        private string objectName;

        /// <summary>Set at the end of the frame in which Destroy was called.</summary>
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.objectName : objectName;
            set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString() => name + " (" + GetType().Name + ")";

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Destroys the object at the end of the frame (or t seconds later).</summary>
        public static void Destroy(Object obj, float t = 0f) => World.QueueDestroy(obj, t);

        /// <summary>There are no scene loads here, so every object already survives them.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(System.Type type) => World.FindObjectOfType(type);


        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent);

        /// <summary>Plain assets (materials, sprites...) are copied field by field.</summary>
        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }
}
