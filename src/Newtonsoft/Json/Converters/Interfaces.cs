/*
 * Internal interfaces giving a common shape to XML nodes, binary values and key/value members,
 * plus a public enum for DateTime serialization modes.
 */
namespace Newtonsoft.Json.Converters
{
	/// <summary>
	/// Declares no members; it serves only as the shared base type for IXmlDeclaration and
	/// IXmlElement.
	/// </summary>
	internal interface IXmlNode
	{
	}

	internal interface IBinary
	{
		byte[] ToArray ();
	}

	internal interface IEntityKeyMember
	{
		string Key { get; set; }
		object Value { get; set; }
	}

	internal interface IXmlDeclaration : IXmlNode
	{
		string Version { get; }
		string Encoding { get; set; }
		string Standalone { get; set; }
	}

	internal interface IXmlElement : IXmlNode
	{
		void SetAttributeNode (IXmlNode attribute);
		string GetPrefixOfNamespace (string namespaceURI);
	}

	public enum JsonDateTimeSerializationMode
	{
		Local = 0,
		Utc = 1,
		Unspecified = 2,
		RoundtripKind = 3
	}
}
