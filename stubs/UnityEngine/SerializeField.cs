// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field for the editor's serializer; no effect at run time. As in Unity, it
    /// may be put on any member.
    /// </summary>
    public sealed class SerializeField : Attribute
    {
    }
}
