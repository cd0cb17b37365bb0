// Stand-in for UnityEngine.RectTransform (engine stand-in): anchors, pivot and size over the Transform's local position.
using System;
using System.Linq;

namespace UnityEngine
{
    // The anchored position is the local position less the anchor reference point in the parent's rect;
    // changing anchors, pivot or size keeps the anchored positions of this rect and those below it, as the engine does.
    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinField = new Vector2(0.5f, 0.5f), anchorMaxField = new Vector2(0.5f, 0.5f);
        Vector2 pivotField = new Vector2(0.5f, 0.5f), sizeDeltaField = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return anchorMinField; } set { Keep(() => anchorMinField = value); } }
        public Vector2 anchorMax { get { return anchorMaxField; } set { Keep(() => anchorMaxField = value); } }
        public Vector2 sizeDelta { get { return sizeDeltaField; } set { Keep(() => sizeDeltaField = value); } }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set { Vector2 p = AnchorReference() + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = parentField is RectTransform p ? p.rect.size * (anchorMaxField - anchorMinField) + sizeDeltaField : sizeDeltaField;
                return new Rect(-pivotField.x * size.x, -pivotField.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorReference()
        {
            if (!(parentField is RectTransform p)) return Vector2.zero;
            Rect r = p.rect;
            return r.position + r.size * (anchorMinField + (anchorMaxField - anchorMinField) * pivotField);
        }

        void Keep(Action change)
        {
            RectTransform[] rects = gameObject == null ? new[] { this } : gameObject.GetComponentsInChildren<RectTransform>(true);
            Vector2[] kept = rects.Select(r => r.anchoredPosition).ToArray();
            change();
            for (int i = 0; i < rects.Length; i++) rects[i].anchoredPosition = kept[i];
        }
    }
}
