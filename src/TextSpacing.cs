/*
 * Widens the letter spacing of a UI Text by moving each character's vertices right in step with
 * its position on its line. ModifyMesh reads the six-vertex triangle stream and splits the text on
 * newlines. It builds one Line span per row and counts one extra character for every row but the
 * last, to cover the newline. Vertices are shifted in that stream and then written back into the
 * four-vertex quad layout.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]

public class TextSpacing : BaseMeshEffect

{

    // Text间距控制

    public float _textSpacing = 1;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text text = GetComponent<Text>();

        if (text == null)

        {

            Debug.LogError("Missing Text component");

            return;

        }



        List<UIVertex> vertexs = new List<UIVertex>();

        // 文本的顶点数据集合，char实际上有6个顶点，其中2个顶点重，因此实际上为4个顶点

        vh.GetUIVertexStream(vertexs);



        string[] texts = text.text.Split('\n');

        Line[] lines = new Line[texts.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0)
            {
                lines[i] = new Line(0, texts[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, texts[i].Length + 1);
            }

            else

            {

                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, texts[i].Length);

            }

        }



        for (int i = 0; i < lines.Length; i++)

        {

            // Starts six vertices in, so each line's first character stays put; the fourth
            // character (offsets 18–23) moves by 3 × _textSpacing.
            for (int j = lines[i].StartVertexIndex + 6; j <= lines[i].EndVertexIndex; j++)

            {

                // 6个顶点偏移量相同

                if (j >= 0 && j < vertexs.Count)

                {

                    UIVertex vertex = vertexs[j];
                    // 给相应的UIVertex添加位移
                    vertex.position += new Vector3(_textSpacing * ((j - lines[i].StartVertexIndex) / 6), 0, 0);

                    vertexs[j] = vertex;

                    // 依次设置UIVertex

                    if (j % 6 <= 2)
                    {
                        // Stream slots 0–2 of each six map to quad corners 0–2 and slot 4 to
                        // corner 3; e.g. j 10 goes to 1×4+3 = 7. Slots 3 and 5 repeat corners and
                        // are not written.
                        vh.SetUIVertex(vertex, j / 6 * 4 + j % 6);
                    }

                    if (j % 6 == 4)
                    {
                        vh.SetUIVertex(vertex, j / 6 * 4 + (j % 6) - 1);
                    }

                }

            }

        }

    }
}
