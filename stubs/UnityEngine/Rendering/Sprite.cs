// Stand-in for the Unity engine (headless): sprites, meshes and audio clips as plain data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        float m_Width = 1f;
        float m_Height = 1f;

        public Sprite() { }

        /// <summary>
        /// Unlike Unity's Sprite.Create, which builds a sprite from a Texture2D, this one takes a
        /// name and a size in units.
        /// </summary>
        public static Sprite Create(string name, float width = 1f, float height = 1f) =>
            new Sprite { name = name, m_Width = width, m_Height = height };

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Width, m_Height, 0f));
    }

    public class AudioClip : Object { }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        int[] _triangles = new int[0];
        Color32[] _colors32 = new Color32[0];

        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])(value ?? new int[0]).Clone(); }
        public Color32[] colors32 { get => (Color32[])_colors32.Clone(); set => _colors32 = (Color32[])(value ?? new Color32[0]).Clone(); }
        public void SetColors(List<Color32> inColors) => _colors32 = inColors.ToArray();
    }
}
