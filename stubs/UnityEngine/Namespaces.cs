// Stand-in for the Unity engine: namespaces that src imports without using anything from them (UnityEngine.Assertions.Comparers, UnityEngine.Analytics, UnityEngineInternal); each holds one type so that it exists
namespace UnityEngine.Assertions.Comparers
{
    public class FloatComparer
    {
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
    }
}

namespace UnityEngineInternal
{
    public enum TypeInferenceRules
    {
    }
}
