// Stand-in for the Unity engine: attributes that mark components (RequireComponent)
using System;

namespace UnityEngine
{
    // AddComponent first adds the required components that the object lacks.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
