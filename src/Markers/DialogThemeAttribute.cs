/*
 * Marker attribute with no data, allowed once on a class or struct and not inherited by derived
 * types.
 */
using System;
using System.Runtime.CompilerServices;

namespace Markers
{
	[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	internal sealed class DialogThemeAttribute : Attribute
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DialogThemeAttribute()
		{
		}
	}
}
