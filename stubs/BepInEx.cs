// Stand-in for the BepInEx mod loader: the plug-in attribute and the plug-in's base class.
using System;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public BepInPlugin(string GUID, string Name, string Version) { }
	}

	public class BaseUnityPlugin : UnityEngine.MonoBehaviour { }
}
