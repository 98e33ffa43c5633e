#pragma warning disable SYSLIB0011
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using TS.Json;
using WindowsPartitionManager.Global;

namespace WindowsPartitionManager.Helper;

/// <summary>
///     对象序列化/反序列化工具类扩展方法
/// </summary>
public static class SerializableHelper
{
    /// <summary>
    ///     序列化
    /// </summary>
    /// <param name="obj">可序列化的对象</param>
    /// <returns>byte[]</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] Serialize<T>(this T obj)
    {
        try
        {
            // A null object gives null rather than an empty array, so callers must check the
            // result for null.
            if (obj == null)
                return null;

            using var stream = new MemoryStream();
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, obj);
            // Writing left the position at the end of the stream, so it is rewound to 0 before the
            // bytes are copied out.
            stream.Position = 0;
            var bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            return bytes;
        }
        catch (Exception e)
        {
            // A failure, such as a type that is not marked serializable, is only logged here, and
            // the caller receives null.
            Console.WriteLine(e);
            return null;
        }
    }

    /// <summary>
    ///     Dderialize
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="buffer">Buffer</param>
    /// <returns>T</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T Derialize<T>(this byte[] buffer) where T : class
    {
        if (buffer == null)
            return null;

        using var stream = new MemoryStream(buffer);
        var formatter = new BinaryFormatter();
        // The 'as' cast gives null, not an exception, when the stored object is not a T; malformed
        // bytes still throw from Deserialize.
        return formatter.Deserialize(stream) as T;
    }

    /// <summary>
    ///     转化为Json
    /// </summary>
    /// <param name="obj">可序列化的对象</param>
    /// <returns>Json</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SerializeJson(this object obj)
    {
        // Null maps to null here, whereas SerializeJsonCaseName passes a null straight on to
        // ToJson.
        return obj == null ? null : obj.ToJson();
    }

    /// <summary>
    ///     转化为Json(属性首字母小写)
    /// </summary>
    /// <param name="obj">可序列化的对象</param>
    /// <returns>Json</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SerializeJsonCaseName(this object obj)
    {
        // Property names are written in camelCase, so DiskSize becomes diskSize.
        return obj.ToJson(TextCase.CamelCase);
    }

    /// <summary>
    ///     将json转化为对象
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="json">json</param>
    /// <returns>T</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T DerializeJson<T>(this string json) where T : class
    {
        return json.FromJson<T>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ObjToJsonAndWriteJsonFile(object jsonData, string filename, string createPath)
    {
        JsonHelper.ObjToJsonAndWriteJsonFile(jsonData, filename, createPath);
    }

    /// <summary>
    ///     将对象转化为Json
    /// </summary>
    /// <param name="obj">可序列化的对象</param>
    /// <returns>Json</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string JsonSerializeCaseName(this object obj)
    {
        return obj.SerializeJsonCaseName();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool JsonSerializeCaseNameToFile(this object obj, string jsonFile)
    {
        // The bool result comes straight from JsonHelper.ObjectToJsonFile; this method adds no
        // handling of its own.
        return JsonHelper.ObjectToJsonFile(obj, jsonFile);
    }

    /// <summary>
    ///     将json转化为对象
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="json">json</param>
    /// <returns>T</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T JsonDerialize<T>(this string json) where T : class
    {
        return json.DerializeJson<T>();
    }
}
