// Stand-in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Text, Image and RawImage.
// Nothing is drawn; the components hold the state the game sets and reads, and a Text lays out
// its characters' quads when the host builds its mesh (Host.BuildMesh).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = new Color(1, 1, 1, 1);

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        /// <summary>The object's transform, which for a UI object is a RectTransform.</summary>
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Fills the graphic's own mesh (Host.BuildMesh); a plain graphic has none.</summary>
        internal virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        /// <summary>
        /// One quad per character, line breaks included: each 1 wide and 1 high, the characters of
        /// a line side by side from x = 0, each line 1 below the one before.
        /// </summary>
        internal override void OnPopulateMesh(VertexHelper vh)
        {
            int column = 0, line = 0;
            foreach (char c in m_Text)
            {
                vh.AddQuad(new Vector3(column, -line - 1, 0), new Vector3(column + 1, -line, 0), color);
                column++;
                if (c == '\n')
                {
                    column = 0;
                    line++;
                }
            }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value < 0 ? 0 : value > 1 ? 1 : value; } }

        /// <summary>Sizes the image to its sprite; sprites have no pixels here, so nothing changes.</summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }
}
