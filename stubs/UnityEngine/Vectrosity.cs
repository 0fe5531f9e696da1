// Stand-in for the Vectrosity plug-in (outside code): lines keep their points, colour, width and
// object (a RectTransform under the line canvas); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public class VectorLine
    {
        static Canvas c2, c3;
        public static Canvas canvas => c2 ? c2 : c2 = MakeCanvas("VectorCanvas");
        public static Canvas canvas3D => c3 ? c3 : c3 = MakeCanvas("VectorCanvas3D");
        /// <summary>
        /// This is an empty body here. In Vectrosity it sets the camera that 3D lines are drawn
        /// with.
        /// </summary>
        public static void SetCamera3D(Camera camera) { }
        static Canvas MakeCanvas(string name) => new GameObject(name, typeof(RectTransform)).AddComponent<Canvas>();

        public string name { get; set; }
        public List<Vector3> points3 { get; }
        public List<Vector2> points2 { get; }
        public Material material { get; set; }
        public LineType lineType { get; }
        public float lineWidth { get; set; }
        public Color color { get; private set; } = Color.white;
        public bool active { get; set; } = true;
        public bool drawn { get; private set; }
        public RectTransform rectTransform { get; }

        VectorLine(string name, Material material, float width, LineType lineType)
        {
            this.name = name; this.material = material; lineWidth = width; this.lineType = lineType;
            var go = new GameObject(name, typeof(RectTransform));
            rectTransform = (RectTransform)go.transform;
            rectTransform.SetParent(canvas.transform, false);
        }
        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType) : this(name, material, width, lineType) { points3 = new List<Vector3>(points); }
        public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType) : this(name, material, width, lineType) { points2 = new List<Vector2>(points); }

        public void SetColor(Color color) => this.color = color;
        public void SetWidth(float width) => lineWidth = width;
        public void Draw() => drawn = true;
        public void Draw3D() => drawn = true;

        // Fills the line's points with the cubic Bezier curve through the two anchors.
        public void MakeCurve(Vector3 anchor1, Vector3 control1, Vector3 anchor2, Vector3 control2)
        {
            int n = points3.Count;
            for (int i = 0; i < n; i++)
            {
                float t = n == 1 ? 0 : (float)i / (n - 1), u = 1 - t;
                points3[i] = u * u * u * anchor1 + 3 * u * u * t * control1 + 3 * u * t * t * control2 + t * t * t * anchor2;
            }
        }
    }
}
