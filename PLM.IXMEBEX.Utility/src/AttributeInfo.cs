using System;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A property of a class that ClassInfo generates at run time.
    /// </summary>
    public class AttributeInfo
    {
        public string AttributeName;
        public Type AttributeType;
        public bool IsVirtual;
    }
}
