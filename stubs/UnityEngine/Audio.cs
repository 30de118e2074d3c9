// Part of the plain stand-in for the Unity engine (Unity is not available here): audio. Nothing
// is played.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}
}
