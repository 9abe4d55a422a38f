/*
 * Internal helper contracts: a parameterless factory delegate, a delegate that calls a target with
 * arguments, and IList or IDictionary wrappers that expose the collection they wrap.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T> ();

	internal interface IWrappedCollection : IList
	{
		object UnderlyingCollection { get; }
	}

	internal interface IWrappedDictionary : IDictionary
	{
		object UnderlyingDictionary { get; }
	}

	internal interface IWrappedList : IList
	{
		object UnderlyingList { get; }
	}

	internal delegate TResult MethodCall<T, TResult> (T target, params object[] args);
}
