// Stand-in for the Unity engine's Spine runtime: only the namespace is named (by `using Spine.Unity;`).
namespace Spine.Unity
{
    /// <summary>Keeps the namespace present.</summary>
    internal static class NamespaceAnchor
    {
    }
}
