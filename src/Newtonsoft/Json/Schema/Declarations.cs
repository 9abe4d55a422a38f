/*
 * Declares the schema id handling enum and the validation callback signature.
 */
namespace Newtonsoft.Json.Schema
{
	public enum UndefinedSchemaIdHandling
	{
		None = 0,
		UseTypeName = 1,
		UseAssemblyQualifiedName = 2
	}

	public delegate void ValidationEventHandler (object sender, ValidationEventArgs e);
}
