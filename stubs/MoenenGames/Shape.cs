// Stand-in for the shape renderer MoenenGames.Shape: the shapes keep
// the values they are given; drawing them is the engine's.
using UnityEngine;

namespace MoenenGames.Shape {

    public class Shape : MonoBehaviour {
        public static int ColorID = 1;

        public Color BaseColor = Color.white;
        public float Size = 1;
        public float Gradient;
        public float Smooth;
        public Texture2D MainTex;
        public Vector4 MainTex_ST = Vector4.one;
        public float TexScale = 1;
        public int OrderInLayer;
    }

    public class Circle : Shape { }

    public class Ring : Circle {
        public float Thickness = .5f;
    }
}
