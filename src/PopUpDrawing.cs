/*
 * Runs a free-drawing screen on an AdvancedMobilePaint engine. Each time the pop-up is enabled it
 * waits half a second, then sets a circular brush in the current colour, puts down a blank white
 * canvas and turns drawing on. The colour buttons, the brush and fill toggles and the clear button
 * all read currentColor, so a colour picked earlier carries into the next tool. FinishDrawing
 * reports miniGameIndex through the int event and closes the pop-up.
 */
using AdvancedMobilePaint;
using UnityEngine;
using UnityEngine.UI;

public class PopUpDrawing : MonoBehaviour
{
    public int miniGameIndex;
    public GameEvent_Int miniGameDone;

    /// <summary>
    /// Red until a colour button is pressed, and OnEnable does not reset it, so a reopened pop-up
    /// keeps the last colour.
    /// </summary>
    private Color currentColor = Color.red;
    [Space(10)]
    public AdvancedMobilePaint.AdvancedMobilePaint paintEngine;
    public Transform colorButtonsHolder; 

    public void OnEnable()
    {
        Timer.Schedule(this, 0.5f, () =>
        {
            InitializePaint();
        });
    }

    public void InitializePaint()
    {
        paintEngine.paintColor = currentColor;
        paintEngine.SetVectorBrush(VectorBrush.Circle, 5, 5,
                                       currentColor, null,
                                       false,//oval
                                       false,//jet
                                       false, 
                                       false);
        paintEngine.SetMandalaTexture(GenerateColoredTex(512, 380, new Color32(255,255,255,255)), FilterMode.Bilinear);
        paintEngine.drawEnabled = true;
        paintEngine.drawIntended = true;

        Debug.Log("Paint initialized");
    }

    /// <summary>
    /// Builds a width by height RGBA texture with no mipmaps, filled with one colour; both callers
    /// ask for a white 512 by 380 canvas.
    /// </summary>
    Texture2D GenerateColoredTex(int width, int height, Color c)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color[] colors = texture.GetPixels();

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }

        texture.SetPixels(colors);
        texture.Apply();
        texture.filterMode = FilterMode.Bilinear;
        return texture;
    }

    public void ChangeDrawingColor(GameObject go)
    {
        // Hides the first child of every colour button but the pressed one, before taking the new
        // colour from the Image on the passed object.
        for (int i = 0; i < colorButtonsHolder.childCount; i++)
        {
            colorButtonsHolder.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        go.transform.GetChild(0).gameObject.SetActive(true);

        currentColor = go.GetComponent<Image>().color;
        paintEngine.paintColor = currentColor;
    }

    public void SetFloodFill()
    {
        paintEngine.SetFloodFillBrush(currentColor, false);
        paintEngine.canDrawOnBlack = false;
    }

    public void SetVectorBrush()
    {
        paintEngine.EquilizePixelUVs();
        paintEngine.SetVectorBrush(VectorBrush.Circle, 5, 5,
                                       currentColor, null,
                                       false,//oval
                                       false,//jet
                                       false,
                                       false);
    }

    public void FinishDrawing()
    {
        miniGameDone.Rise(miniGameIndex);
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(gameObject);
    }

    /// <summary>
    /// Puts down a new blank white canvas; the brush and colour stay as they were.
    /// </summary>
    public void ClearAll()
    {
        paintEngine.SetMandalaTexture(GenerateColoredTex(512, 380, new Color32(255, 255, 255, 255)), FilterMode.Bilinear);
    }
}
