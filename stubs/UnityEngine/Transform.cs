// Stand-in for Unity's Transform and RectTransform: a hierarchy of rects on the screen, pivot at
// the centre, y upward. A child's position is its parent's position plus its localPosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            // Parent scale and rotation are not applied in this stub, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Engine.Detach(gameObject);
            this.parent = parent;
            // A null parent throws here. In Unity, a null parent makes the object a root.
            parent.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public enum Edge { Left, Top }

        public Vector2 sizeDelta;

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.x, r.y, 0);
            fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0);
            fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0);
            fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = size;
            }
            else
            {
                sizeDelta.y = size;
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            Vector2 parentSize = ((RectTransform)parent).sizeDelta;
            if (edge == Edge.Left)
            {
                sizeDelta.x = size;
                localPosition.x = -parentSize.x / 2 + inset + size / 2;
            }
            else
            {
                sizeDelta.y = size;
                localPosition.y = parentSize.y / 2 - inset - size / 2;
            }
        }
    }
}
