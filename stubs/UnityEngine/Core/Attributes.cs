// Stand-in for the UnityEngine attributes the game's scripts carry. They only mark code, except
// SerializeField (what Instantiate and JsonUtility copy), RequireComponent (AddComponent adds the
// required ones) and RuntimeInitializeOnLoadMethod (PlayerLoop.LoadFirstScene calls those methods).
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		/// <summary>
		/// The text is dropped here, as are the Header, Space and TextArea arguments below; Unity's
		/// attributes keep them in public fields.
		/// </summary>
		public TooltipAttribute(string _tooltip)
		{
		}
	}

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string _header)
		{
		}
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float _height)
		{
		}
	}

	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute(int _minLines, int _maxLines)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;

		/// <summary>
		/// Takes one type only; Unity also has constructors taking two and three required types.
		/// </summary>
		public RequireComponent(Type _requiredComponent)
		{
			m_Type = _requiredComponent;
		}
	}

	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string _menuName)
		{
		}

		public AddComponentMenu(string _menuName, int _order)
		{
		}
	}

	public sealed class HelpURLAttribute : Attribute
	{
		public HelpURLAttribute(string _url)
		{
		}
	}

	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}

	public enum RuntimeInitializeLoadType
	{
		AfterSceneLoad,
		BeforeSceneLoad
	}

	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		internal readonly RuntimeInitializeLoadType m_LoadType;

		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType _loadType)
		{
			m_LoadType = _loadType;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver
	}
}

namespace UnityEngine.Serialization
{
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string _oldName)
		{
		}
	}
}
