// Stand-in for Unity's script attributes (UnityEngine): Header, HideInInspector, RequireComponent, AddComponentMenu and
// Unity 4's RPC marker; they only mark the code and keep none of their arguments.
using System;

namespace UnityEngine
{
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// The component types a script needs on its GameObject.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	// Marks a method that PhotonView.RPC may call (Unity 4: UnityEngine.RPC).
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }
}
