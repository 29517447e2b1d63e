/*
 * Marks a method for an inspector button with an optional label. HasDisplayName shows whether a
 * label was given, because the parameterless constructor leaves DisplayName null.
 */
using System;

namespace Belsavel.Core
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MakeInspectorButtonAttribute : Attribute
	{
		public MakeInspectorButtonAttribute(string displayName) {
			this.DisplayName = displayName;
			this.HasDisplayName = true;
		}
		
		public MakeInspectorButtonAttribute() {
			this.HasDisplayName = false;
		}
		
		public bool HasDisplayName { get; private set; }
		public string DisplayName { get; private set; }
	}
}
