/*
 * Attribute carrying three boolean flags, each defaulting to true, exposed as read/write
 * properties over private fields; it can be placed on assemblies, types, members, parameters and
 * delegates.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ControlAttributes
{
	/// <summary>
	/// AllowMultiple lets one target carry several instances, and Inherited = false keeps them off
	/// derived classes and overriding members.
	/// </summary>
	[ComVisible(true)]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
	internal sealed class MemberScopeAttribute : Attribute
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MemberScopeAttribute()
		{
			// Every flag starts true, so an instance with no named arguments reports all three as
			// set.
			this.applyToMembers = true;
			this.exclude = true;
			this.strip = true;
		}

		public bool ApplyToMembers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.applyToMembers;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.applyToMembers = value;
			}
		}

		public bool Exclude
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.exclude;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.exclude = value;
			}
		}

		public bool StripAfterObfuscation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.strip;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.strip = value;
			}
		}

		private bool applyToMembers;

		private bool exclude;

		private bool strip;
	}
}
