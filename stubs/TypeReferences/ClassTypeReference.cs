// Stand-in for the "ClassTypeReference for Unity" library (TypeReferences): a serializable
// reference to a class, kept as its assembly-qualified name, plus the attributes that limit which
// classes an inspector offers for it.
using System;

namespace TypeReferences
{
	/// <summary>
	/// A class kept by its assembly-qualified name, so it can be serialized; Type resolves the name.
	/// </summary>
	[Serializable]
	public sealed class ClassTypeReference
	{
		private string _classRef;
		private Type _type;

		public ClassTypeReference()
		{
		}

		public ClassTypeReference(Type type)
		{
			Type = type;
		}

		/// <summary>
		/// The referenced class, or null when no class is set or the name no longer resolves.
		/// </summary>
		public Type Type
		{
			get
			{
				if (_type == null && !string.IsNullOrEmpty(_classRef))
				{
					_type = System.Type.GetType(_classRef);
				}
				return _type;
			}
			set
			{
				if (value != null && !value.IsClass)
				{
					throw new ArgumentException(value.FullName + " is not a class.", "value");
				}
				_type = value;
				_classRef = value == null ? "" : value.AssemblyQualifiedName;
			}
		}
	}

	/// <summary>
	/// Offers only classes that implement the given interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassImplementsAttribute : Attribute
	{
		public ClassImplementsAttribute(Type interfaceType)
		{
			InterfaceType = interfaceType;
		}

		public Type InterfaceType { get; private set; }
	}

	/// <summary>
	/// Offers only classes that derive from, or implement, the given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassExtendsAttribute : Attribute
	{
		public ClassExtendsAttribute(Type baseType)
		{
			BaseType = baseType;
		}

		public Type BaseType { get; private set; }
	}
}
