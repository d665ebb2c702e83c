// Stands in for Unity's engine: the attributes the scripts carry (editor hints; only SerializeField matters, for Instantiate's copying).
using System;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip)
		{
		}
	}

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max)
		{
		}
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}

	public sealed class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent)
		{
		}
	}
}

namespace UnityEngine.Serialization
{
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute (string oldName)
		{
		}
	}
}
