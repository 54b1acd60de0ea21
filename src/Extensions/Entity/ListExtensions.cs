using System;
using System.Collections.Generic;
using System.Linq;

namespace Extensions.Entity
{
	/// <summary>
	/// Provides extension method functionality for generic implementations of <see cref="IList{T}"/>.
	/// </summary>
	internal static class ListExtensions
	{
		/// <summary>
		/// Clones the generic list implementing <see cref="IList{T}"/>.
		/// </summary>
		/// <typeparam name="T">Indicates any <see cref="ICloneable"/> type that will be cloned.</typeparam>
		/// <param name="listToClone">Indicates the generic list implementing <see cref="IList{T}"/> to clone.</param>
		/// <returns>An instance of generic <see cref="IList{T}"/> that is the cloned list for the caller command.</returns>
		public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
		{
			// Each item's own Clone decides how deep the copy goes; its object result is cast back
			// to T. A null item throws, and the result is a new List<T>.
			return listToClone.Select(item => (T)item.Clone()).ToList();
		}
	}
}
