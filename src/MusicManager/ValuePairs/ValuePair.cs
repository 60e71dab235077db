/*
 * An immutable holder for two values with value equality, labelled as album and artist in its text
 * form. It has the same shape as Pair but is a separate type, so a ValuePair never equals a Pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace MusicManager.ValuePairs
{
	internal sealed class ValuePair<T0, T1>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T0 first;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T1 second;

		[DebuggerHidden]
		public ValuePair(T0 album, T1 artist)
		{
			first = album;
			second = artist;
		}

		public T0 GetFirst()
		{
			return first;
		}

		public T1 GetSecond()
		{
			return second;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Album = ");
			stringBuilder.Append(first);
			stringBuilder.Append(", Artist = ");
			stringBuilder.Append(second);
			stringBuilder.Append(" }");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Requires a ValuePair with the same type arguments; each value is compared by its type's
		/// default comparer, which handles null.
		/// </summary>
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			ValuePair<T0, T1> other = value as ValuePair<T0, T1>;
			return other != null && EqualityComparer<T0>.Default.Equals(first, other.first) && EqualityComparer<T1>.Default.Equals(second, other.second);
		}

		/// <summary>
		/// The seed differs from Pair's. The multiply-and-add chain keeps the order of the values
		/// significant, so swapping them usually changes the hash.
		/// </summary>
		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = -1622842343;
			hash = -1521134295 * hash + EqualityComparer<T0>.Default.GetHashCode(first);
			return -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(second);
		}
	}
}
