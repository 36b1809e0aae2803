// Stand-in for the AdvancedMobilePaint asset (not the asset; a renderer, not rebuilt): it keeps
// the colour, the brush mode and the draw flags that the scripts set; the brush's shape, size,
// pattern and additive flags and the canvas texture are taken and dropped. It draws nothing.
using UnityEngine;

namespace AdvancedMobilePaint
{
    public enum VectorBrush { Circle }

    public enum BrushMode { Vector, FloodFill }

    public class AdvancedMobilePaint : MonoBehaviour
    {
        public Color paintColor;
        public bool drawEnabled, drawIntended, canDrawOnBlack = true;
        public BrushMode brushMode;

        public void SetVectorBrush(VectorBrush brush, int width, int height, Color color, Texture2D pattern,
                                   bool isAdditive, bool isJet, bool useAdditiveColors, bool usePatterns)
        {
            brushMode = BrushMode.Vector;
            paintColor = color;
        }

        public void SetFloodFillBrush(Color color, bool usePattern)
        {
            brushMode = BrushMode.FloodFill;
            paintColor = color;
        }

        public void SetMandalaTexture(Texture2D texture, FilterMode filterMode) { }

        public void EquilizePixelUVs() { }
    }
}
