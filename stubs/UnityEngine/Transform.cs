// Stand-in for Unity's Transform and RectTransform: translation composes through parents;
// rotation and scale are stored as set; a RectTransform's offsets and anchors are plain values.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Transform : Component {
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Same field as rotation, so a parent's rotation never composes as it does in Unity.
        /// </summary>
        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

        /// <summary>
        /// Sums parents' positions only, ignoring their rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform {
        public Vector2 offsetMin, offsetMax, anchorMin, anchorMax, anchoredPosition;

        public Vector3 anchoredPosition3D { get { return anchoredPosition; } set { anchoredPosition = value; } }
    }
}
