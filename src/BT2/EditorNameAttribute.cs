/*
 * Property attribute that stores a display name for editor use, which can be read or replaced
 * through EditorName.
 */
namespace BT2
{
    public class EditorNameAttribute : UnityEngine.PropertyAttribute
    {
        private string _name;
        public EditorNameAttribute(string name)
        {
            _name = name;
        }

        public string EditorName
        {
            get => _name;
            set => _name = value;
        }
    }
}
