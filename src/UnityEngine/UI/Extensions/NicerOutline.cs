/*
 * Draws a UI outline by stamping eight tinted copies of a graphic's vertices around it, offset by
 * effectDistance to the four diagonals and the four axes. ModifyMesh reads the vertex stream, runs
 * one ApplyShadow pass per direction and rebuilds the mesh from the grown list. Property setters
 * mark the graphic's vertices dirty so the mesh is regenerated.
 */
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField]
        private bool m_UseGraphicAlpha = true;
        public Color effectColor
        {
            get
            {
                return this.m_EffectColor;
            }
            set
            {
                this.m_EffectColor = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }
        public Vector2 effectDistance
        {
            get
            {
                return this.m_EffectDistance;
            }
            set
            {
                // Each axis is clamped to ±600: (700, -1) is stored as (600, -1).
                if (value.x > 600f)
                    value.x = 600f;
                if (value.x < -600f)
                    value.x = -600f;
                if (value.y > 600f)
                    value.y = 600f;
                if (value.y < -600f)
                    value.y = -600f;
                // An equal value leaves the mesh untouched.
                if (this.m_EffectDistance == value)
                    return;
                this.m_EffectDistance = value;
                if (this.graphic != null)
                    this.graphic.SetVerticesDirty();
            }
        }
        public bool useGraphicAlpha
        {
            get
            {
                return this.m_UseGraphicAlpha;
            }
            set
            {
                this.m_UseGraphicAlpha = value;
                if (this.graphic != null)
                    this.graphic.SetVerticesDirty();
            }
        }
        /// <summary>
        /// Turns verts[start..end) into the shadow in place and appends an untouched copy of each
        /// vertex to the end, so the originals keep moving behind the newest shadow. With N
        /// vertices, one pass yields 2N.
        /// </summary>
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            // Reserving twice the count keeps the Adds of one pass from reallocating.
            int capacity = verts.Count * 2;
            if (verts.Capacity < capacity)
                verts.Capacity = capacity;
            for (int i = start; i < end; ++i)
            {
                var vt = verts[i];
                verts.Add(vt);
                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                if (m_UseGraphicAlpha)
                    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int capacity = verts.Count * 2;
            if (verts.Capacity < capacity)
                verts.Capacity = capacity;

            ApplyShadowZeroAlloc(verts, color, start, end, x, y);
        }
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive())
                return;

            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            Text txt = GetComponent<Text>();

            float scaleFactor = 1; //new for scaling outlines correctly when using resize to fit.
            // Best-fit text shrinks the offset with the font: a max size of 41 and a used size of
            // 20 give 20/40 = 0.5, so (1,-1) becomes (0.5,-0.5).
            if (txt && txt.resizeTextForBestFit)
                scaleFactor = (float)txt.cachedTextGenerator.fontSizeUsedForBestFit / (txt.resizeTextMaxSize - 1);

            var east = effectDistance.x * scaleFactor;
            var nord = effectDistance.y * scaleFactor;

            // Each pass processes the previous pass's appended originals: [0,N), then [N,2N), and
            // so on.
            int start = 0;
            int end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, east, nord);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, east, -nord);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -east, nord);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -east, -nord);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, east, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -east, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, nord);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -nord);

            // After eight passes the list holds 9N vertices, with the shadows first and the
            // original last, so the graphic draws on top.
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

    }
}
