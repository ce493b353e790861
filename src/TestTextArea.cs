/*
 * Finds where one character of a UI Text is drawn. It rebuilds the layout with a TextGenerator at
 * the text's rect size and averages that character's four quad corners. The result is scaled back
 * by the canvas scale factor.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestTextArea : MonoSingleton<TestTextArea>
{
    public Text textComp;
    public Canvas canvas;

    /// <summary>
    /// Vector3.zero means past the end or no quad; a negative charIndex throws.
    /// </summary>
    public Vector3 PrintPos(int charIndex,bool isWorld=false){
        string text=textComp.text;
        if (charIndex>=text.Length)
        {
            return Vector3.zero;
        }
        TextGenerator gen=new TextGenerator(text.Length);
        Vector2 extents=textComp.gameObject.GetComponent<RectTransform>().rect.size;
        gen.Populate(text, textComp.GetGenerationSettings(extents));

        // Four vertices per character quad, line breaks included, e.g. charIndex 3: 3*4 = 12.
        int sampleIndex=charIndex*4;

        
        // Only the first vertex is bounds-checked; characters with no quad near the end fall past
        // vertexCount and yield zero.
        if (sampleIndex<gen.vertexCount)
        {
            Vector3 p=(gen.verts[sampleIndex].position+gen.verts[sampleIndex+1].position+
                gen.verts[sampleIndex+2].position+gen.verts[sampleIndex+3].position)/4;
            // Generator positions are in canvas-scaled pixels, so a scale factor of 2 halves them
            // into local units.
            p = p / canvas.scaleFactor;
            if (!isWorld)
            {
                return p;
            }else{
                return PrintWorldPos(p);
            }
        }

        return Vector3.zero;
    }

    Vector3 PrintWorldPos(Vector3 testPoint)
    {
        return textComp.transform.TransformPoint(testPoint);
    }

}
