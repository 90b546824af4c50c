// Stand-in for the Unity engine: a transform composes its local position, rotation and scale
// through its parents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform ParentValue;

        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale, as the engine does.
        /// </summary>
        public Transform parent
        {
            get { return ParentValue; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                var worldScale = lossyScale;
                if (ParentValue != null)
                    ParentValue.Children.Remove(this);
                ParentValue = value;
                if (value != null)
                    value.Children.Add(this);
                position = worldPosition;
                localRotation = value == null ? worldRotation : Quaternion.Inverse(value.rotation) * worldRotation;
                var parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        public Vector3 position
        {
            get { return ParentValue == null ? localPosition : ParentValue.TransformPoint(localPosition); }
            set { localPosition = ParentValue == null ? value : ParentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ParentValue == null ? localRotation : ParentValue.rotation * localRotation; }
        }

        public Vector3 lossyScale
        {
            get
            {
                var parentScale = ParentValue == null ? Vector3.one : ParentValue.lossyScale;
                return new Vector3(parentScale.x * localScale.x, parentScale.y * localScale.y, parentScale.z * localScale.z);
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z) + localPosition;
            return ParentValue == null ? local : ParentValue.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = ParentValue == null ? point : ParentValue.InverseTransformPoint(point);
            var unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
        }

        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        /// <summary>
        /// A child by name or by a path of names; a missing child is made blank under its parent.
        /// </summary>
        public Transform Find(string name)
        {
            var current = this;
            foreach (var part in name.Split('/'))
            {
                var child = current.Children.FirstOrDefault(c => c.gameObject.name == part);
                // A missing child is created here; Unity's Transform.Find returns null instead.
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.parent = current;
                    child.localPosition = Vector3.zero;
                    child.localRotation = Quaternion.identity;
                    child.localScale = Vector3.one;
                }
                current = child;
            }
            return current;
        }
    }
}
