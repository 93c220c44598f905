/*
 * After the camera renders, this draws a faint grid of short crosses while the map editor is
 * editing. It uses a shared line material that is built on first use. The grid's extent follows
 * the camera size, giving a smaller or a wider area.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EditorGrid : MonoBehaviour
{
    static public Material lineMaterial;
    public MapEditor medit;
    public Camera mc;

    //simply creates a line shader
    static void CreateLineMaterial()
    {
        // Built once into the static field so later frames reuse it; the hide flags keep it out of
        // the hierarchy and out of saved data.
        if (!lineMaterial)
        {
            lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + "    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite On Cull Off Fog { Mode Off } " + "    BindChannels {" + "      Bind \"vertex\", vertex Bind \"color\", color }" + "} } }");
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    //draws every vertical and horizontal line
    private void OnPostRender()
    {
        if (medit.isEditing)
        {
            CreateLineMaterial();
            lineMaterial.SetPass(0);
            GL.Begin(GL.LINES);

            float LineSize = 0.25f;
            
            float maxX = 4.5f;
            float maxY = 1.5f;

            //for large camera maps, adjust grid size
            if (mc.orthographicSize > 4.0f)
            {
                maxX = 6.0f;
                maxY = 3.0f;
            }

            GL.Color(new Color(1, 1, 1, 0.2f));

            //draw the horizontal and vertical lines
            for (float x = -1.0f * maxX; x < maxX; x += LineSize)
            {
                for (float y = -1.0f * maxY; y < maxY; y += LineSize)
                {
                    // Each grid point gets a horizontal and a vertical segment reaching one step
                    // each way, so neighbouring crosses join into continuous lines. With maxX 4.5
                    // and a step of 0.25, x runs from -4.5 to 4.25, which makes 36 columns.
                    GL.Vertex3(x - LineSize, y, 5);
                    GL.Vertex3(x + LineSize, y, 5);
                    GL.Vertex3(x, y - LineSize, 5);
                    GL.Vertex3(x, y + LineSize, 5);
                }
            }

            GL.End();
        }
    }
}
