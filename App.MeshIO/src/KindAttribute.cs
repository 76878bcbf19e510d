/*
 * Marks any code element with an integer kind, read back through the Kind property.
 */
using System;

namespace App.MeshIO
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class KindAttribute : Attribute
    {
        public KindAttribute(int kind)
        {
            Kind = kind;
        }

        public int Kind { get; }
    }
}
