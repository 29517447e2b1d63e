/*
 * A marker attribute that carries no data and may be applied only to classes.
 */
using System;

namespace Belsavel.Core {
	[AttributeUsage(AttributeTargets.Class)]
	public class CustomInspectorAttribute : Attribute
	{
		public CustomInspectorAttribute() {
		}
	}
}
