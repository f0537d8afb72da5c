/*
 * Core LitJson type definitions: token, type and parser enums, the delegates for custom export and
 * import, and the IJsonWrapper contract for a value that can act as a list or an ordered
 * dictionary. The non-generic delegates work on object, while the public generic ones are typed
 * versions of the same two shapes.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray = 0,
        InObject = 1,
        NotAProperty = 2,
        Property = 3,
        Value = 4,
    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);

    /// <summary>
    /// Writes a T to the JsonWriter; ImporterFunc&lt;TJson, TValue&gt; is the matching typed
    /// conversion from a JSON-side value.
    /// </summary>
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate IJsonWrapper WrapperFactory();

    /// <summary>
    /// Extends both IList and IOrderedDictionary, so one wrapper serves as an array by index or as
    /// an object by key in insertion order. The Is flags and GetJsonType tell which role applies.
    /// </summary>
    public interface IJsonWrapper : IList, IOrderedDictionary
    {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean();
        double GetDouble();
        int GetInt();
        JsonType GetJsonType();
        long GetLong();
        string GetString();

        void SetBoolean(bool val);
        void SetDouble(double val);
        void SetInt(int val);
        void SetJsonType(JsonType type);
        void SetLong(long val);
        void SetString(string val);

        string ToJson();
        void ToJson(JsonWriter writer);
    }

    public enum JsonToken
    {
        None = 0,
        ObjectStart = 1,
        PropertyName = 2,
        ObjectEnd = 3,
        ArrayStart = 4,
        ArrayEnd = 5,
        Int = 6,
        Long = 7,
        Double = 8,
        String = 9,
        Boolean = 10,
        Null = 11,
    }

    public enum JsonType
    {
        None = 0,
        Object = 1,
        Array = 2,
        String = 3,
        Int = 4,
        Long = 5,
        Double = 6,
        Boolean = 7,
    }

    /// <summary>
    /// Starting at 65536 keeps every member above the char range 0 to 65535, so no member equals a
    /// character code; Epsilon ends at 65554.
    /// </summary>
    internal enum ParserToken
    {
        None = 65536,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,
        End,
        Epsilon,
    }

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}
