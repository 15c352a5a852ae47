// Stand-in for UnityEngine: Transform, position, rotation and scale in a parent hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Transform also has Find, Rotate, Translate, forward and a one-argument SetParent;
    /// this stub has none of them.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField = Vector3.zero;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        // World values: the parent's position, rotation and scale applied to the local ones.
        public Vector3 position
        {
            get { return parentTransform == null ? localPositionField : parentTransform.TransformPoint(localPositionField); }
            set { localPositionField = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationField : parentTransform.rotation * localRotationField; }
            set { localRotationField = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
        }

        // Rotation is left out, as the game scales only along the axes.
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScaleField : Vector3.Scale(parentTransform.lossyScale, localScaleField); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPositionField, localRotationField, localScaleField);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            p = Inverse(localRotationField) * (p - localPositionField);
            return new Vector3(p.x / localScaleField.x, p.y / localScaleField.y, p.z / localScaleField.z);
        }

        // Rotations here are unit quaternions, so the inverse is the conjugate.
        static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        /// <summary>
        /// Read-only here; Unity's parent also has a setter that acts as SetParent with
        /// worldPositionStays true.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
        }

        // worldPositionStays keeps the world position, rotation and scale; else the local values stay.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
                return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;

            Engine.Reparent(this, parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }

            if (wasActive != gameObject.activeInHierarchy)
                Engine.ActiveChanged(gameObject, !wasActive);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // A bad index throws the list's ArgumentOutOfRangeException, where Unity throws a
            // UnityException for a child out of bounds.
            return children[index];
        }
    }
}
