// Stand-in for the AdvancedMobilePaint asset (not the asset; a renderer, not rebuilt): it keeps
// the colour, brush, canvas texture and flags that the scripts set, and draws nothing.
using UnityEngine;

namespace AdvancedMobilePaint
{
    public enum VectorBrush { Circle, Rectangle }

    public enum BrushMode { Vector, FloodFill }

    public class AdvancedMobilePaint : MonoBehaviour
    {
        public Color paintColor;
        public bool drawEnabled, drawIntended, canDrawOnBlack = true;
        public BrushMode brushMode;
        public VectorBrush vectorBrush;
        public int brushWidth, brushHeight;
        public Texture2D canvasTexture;

        public void SetVectorBrush(VectorBrush brush, int width, int height, Color color, Texture2D pattern,
                                   bool isAdditive, bool isJet, bool useAdditiveColors, bool usePatterns)
        {
            brushMode = BrushMode.Vector;
            vectorBrush = brush; brushWidth = width; brushHeight = height; paintColor = color;
        }

        public void SetFloodFillBrush(Color color, bool usePattern)
        {
            brushMode = BrushMode.FloodFill;
            paintColor = color;
        }

        public void SetMandalaTexture(Texture2D texture, FilterMode filterMode)
        {
            canvasTexture = texture;
            texture.filterMode = filterMode;
        }

        public void EquilizePixelUVs() { }
    }
}
