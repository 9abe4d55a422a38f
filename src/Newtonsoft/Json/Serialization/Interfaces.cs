/*
 * Declares the contracts for type-to-contract lookup, getting and setting member values, and
 * metadata types, plus a delegate that builds an object from an argument array.
 */
namespace Newtonsoft.Json.Serialization
{
	public interface IContractResolver
	{
		JsonContract ResolveContract (System.Type type);
	}

	internal interface IMetadataTypeAttribute
	{
		System.Type MetadataClassType { get; }
	}

	public interface IValueProvider
	{
		void SetValue (object target, object value);
		object GetValue (object target);
	}

	public delegate object ObjectConstructor<T> (params object[] args);
}
