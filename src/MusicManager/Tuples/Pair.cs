/*
 * An immutable holder for two values with value equality. Its text form labels them as song and
 * album.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace MusicManager.Tuples
{
	internal sealed class Pair<T0, T1>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T0 first;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T1 second;

		[DebuggerHidden]
		public Pair(T0 sng, T1 album)
		{
			first = sng;
			second = album;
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
			stringBuilder.Append("Song = ");
			stringBuilder.Append(first);
			stringBuilder.Append(", Album = ");
			stringBuilder.Append(second);
			stringBuilder.Append(" }");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Equal only to another Pair with the same type arguments whose two values both match
		/// under their default comparers, which accept null values without throwing.
		/// </summary>
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			Pair<T0, T1> other = value as Pair<T0, T1>;
			return other != null && EqualityComparer<T0>.Default.Equals(first, other.first) && EqualityComparer<T1>.Default.Equals(second, other.second);
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = -484578456;
			hash = -1521134295 * hash + EqualityComparer<T0>.Default.GetHashCode(first);
			return -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(second);
		}
	}
}
