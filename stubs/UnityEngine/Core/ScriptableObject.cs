// Stand-in for the Unity engine: ScriptableObject, a data asset (only a base class here).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
