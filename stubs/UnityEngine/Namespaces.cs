// Stand-in for the Unity engine: namespaces that src imports without using anything from them (UnityEngine.Analytics, UnityEngineInternal), and the float comparer of UnityEngine.Assertions.Comparers
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions.Comparers
{
    // Floats are equal within a relative error, as Unity's assertions compare them.
    public class FloatComparer : IEqualityComparer<float>
    {
        public const float kEpsilon = 0.00001f;

        public bool Equals(float a, float b)
        {
            return Math.Abs(a - b) <= kEpsilon * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        public int GetHashCode(float obj)
        {
            return obj.GetHashCode();
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1
    }
}

namespace UnityEngineInternal
{
    public enum TypeInferenceRules
    {
        TypeReferencedByFirstArgument = 0
    }
}
