/*
 * Option enums and a line-information interface for configuring Json.NET serialization.
 */
namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default = 0,
		AllowNonPublicDefaultConstructor = 1
	}

	[System.Flags]
	public enum DefaultValueHandling
	{
		Include = 0,
		Ignore = 1,
		Populate = 2,
		/// <summary>
		/// IgnoreAndPopulate is 3, the bitwise OR of Ignore (1) and Populate (2).
		/// </summary>
		IgnoreAndPopulate = 3
	}

	public enum Formatting
	{
		None = 0,
		Indented = 1
	}

	public interface IJsonLineInfo
	{
		bool HasLineInfo ();
		int LineNumber { get; }
		int LinePosition { get; }
	}

	public enum MemberSerialization
	{
		OptOut = 0,
		OptIn = 1
	}

	public enum MissingMemberHandling
	{
		Ignore = 0,
		Error = 1
	}

	public enum NullValueHandling
	{
		Include = 0,
		Ignore = 1
	}

	public enum ObjectCreationHandling
	{
		Auto = 0,
		Reuse = 1,
		Replace = 2
	}

	[System.Flags]
	public enum PreserveReferencesHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		All = 3
	}

	public enum ReferenceLoopHandling
	{
		Error = 0,
		Ignore = 1,
		Serialize = 2
	}

	public enum Required
	{
		Default = 0,
		AllowNull = 1,
		Always = 2
	}

	[System.Flags]
	public enum TypeNameHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		Auto = 4,
		/// <summary>
		/// All is 3, which is Objects | Arrays, so it does not include the Auto bit (4); a value of
		/// All tests false for Auto.
		/// </summary>
		All = 3
	}
}
