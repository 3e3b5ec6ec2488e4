/*
 * Attribute that holds a description for editor display; the constructor also passes the same text
 * to TooltipAttribute as its tooltip.
 */
using UnityEngine;

namespace BT2
{
    public class EditorDescriptionAttribute : TooltipAttribute
    {
        private string _name;
        public EditorDescriptionAttribute(string name) : base(name)
        {
            _name = name;
        }

        public string EditorDescription
        {
            get => _name;
            set => _name = value;
        }
    }
}
