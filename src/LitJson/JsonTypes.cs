/*
 * Declares LitJson's supporting types: exporter and importer delegates, a wrapper factory, JSON
 * value kinds and reflected member metadata.
 */
using System;
using System.Reflection;

namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}

	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

	/// <summary>
	/// The untyped form takes and returns object, so callers must cast the result.
	/// </summary>
	internal delegate object ImporterFunc(object input);
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	public delegate IJsonWrapper WrapperFactory();

	public enum JsonType
	{
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Single,
		Double,
		Boolean
	}

	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool IsField;
		public Type Type;
	}
}
