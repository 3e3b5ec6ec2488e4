/*
 * Attribute that stores a float sort key, read and written through Order; the node classes here
 * put it on their menu-name constants.
 */
using System;

namespace BT2
{
    public class MenuOrderAttribute:Attribute
    {
        private float _order;

        public MenuOrderAttribute(float v)
        {
            this._order = v;
        }

        public float Order
        {
            get => _order;
            set => _order = value;
        }
    }
}
