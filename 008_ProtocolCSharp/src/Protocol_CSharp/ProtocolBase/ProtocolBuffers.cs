using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Protocol_CSharp
{
    /// <summary>
    /// Serializes a protocol message by its [ProtocolField] fields, in Order (ties keep declaration order):
    /// numbers little-endian, enums as their underlying type, DateTime as ToBinary(), strings as ASCII;
    /// strings, lists, dictionaries and arrays with an EnumeratorLengthType get a count prefix of that type,
    /// and so do the strings they hold;
    /// arrays without one are fixed-size (the length the message's constructor gives them); classes nest.
    /// Too few bytes throw.
    /// </summary>
    public class ProtocolBuffers : IDisposable
    {
        public List<byte> SerializedProtocol(object protocol)
        {
            var output = new List<byte>();
            Write(output, protocol, protocol.GetType(), null);
            return output;
        }

        public void DeserializeProtocol<T>(List<byte> input, ref T protocol)
        {
            var index = 0;
            protocol = (T)Read(input.ToArray(), ref index, typeof(T), null, protocol);
        }

        public void Dispose()
        {
        }

        private static IEnumerable<KeyValuePair<FieldInfo, ProtocolFieldAttribute>> ProtocolFields(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => new KeyValuePair<FieldInfo, ProtocolFieldAttribute>(f, f.GetCustomAttribute<ProtocolFieldAttribute>()))
                .Where(p => p.Value != null)
                .OrderBy(p => p.Value.Order).ThenBy(p => p.Key.MetadataToken);
        }

        private static void Write(List<byte> output, object value, Type type, Type lengthType)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }

            if (type == typeof(string))
            {
                var bytes = Encoding.ASCII.GetBytes((string)value ?? string.Empty);
                Write(output, Convert.ChangeType(bytes.Length, lengthType), lengthType, null);
                output.AddRange(bytes);
            }
            else if (type == typeof(DateTime))
            {
                output.AddRange(BitConverter.GetBytes(((DateTime)value).ToBinary()));
            }
            else if (type.IsPrimitive)
            {
                output.AddRange(PrimitiveBytes(value));
            }
            else if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dictionary = (IDictionary)value ?? new Hashtable();
                var args = type.GetGenericArguments();
                Write(output, Convert.ChangeType(dictionary.Count, lengthType), lengthType, null);
                foreach (DictionaryEntry entry in dictionary)
                {
                    Write(output, entry.Key, args[0], lengthType);
                    Write(output, entry.Value, args[1], lengthType);
                }
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)value ?? new object[0];
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (lengthType != null)
                {
                    Write(output, Convert.ChangeType(list.Count, lengthType), lengthType, null);
                }
                foreach (var item in list)
                {
                    Write(output, item ?? Activator.CreateInstance(elementType), elementType, lengthType);
                }
            }
            else
            {
                value = value ?? Activator.CreateInstance(type);
                foreach (var field in ProtocolFields(type))
                {
                    Write(output, field.Key.GetValue(value), field.Key.FieldType, field.Value.EnumeratorLengthType);
                }
            }
        }

        private static object Read(byte[] input, ref int index, Type type, Type lengthType, object current)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Read(input, ref index, Enum.GetUnderlyingType(type), null, null));
            }

            if (type == typeof(string))
            {
                var count = ReadCount(input, ref index, lengthType);
                return Encoding.ASCII.GetString(Take(input, ref index, count));
            }
            if (type == typeof(DateTime))
            {
                return DateTime.FromBinary(BitConverter.ToInt64(Take(input, ref index, 8), 0));
            }
            if (type.IsPrimitive)
            {
                return PrimitiveValue(type, input, ref index);
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                var args = type.GetGenericArguments();
                var count = ReadCount(input, ref index, lengthType);
                for (var i = 0; i < count; i++)
                {
                    var key = Read(input, ref index, args[0], lengthType, null);
                    dictionary[key] = Read(input, ref index, args[1], lengthType, null);
                }
                return dictionary;
            }
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                var count = lengthType != null ? ReadCount(input, ref index, lengthType) : ((Array)current)?.Length ?? 0;
                var array = Array.CreateInstance(elementType, count);
                for (var i = 0; i < count; i++)
                {
                    array.SetValue(Read(input, ref index, elementType, lengthType, null), i);
                }
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                var elementType = type.GetGenericArguments()[0];
                var count = ReadCount(input, ref index, lengthType);
                for (var i = 0; i < count; i++)
                {
                    list.Add(Read(input, ref index, elementType, lengthType, null));
                }
                return list;
            }

            var target = current ?? Activator.CreateInstance(type);
            foreach (var field in ProtocolFields(type))
            {
                var fieldValue = Read(input, ref index, field.Key.FieldType, field.Value.EnumeratorLengthType, field.Key.GetValue(target));
                field.Key.SetValue(target, fieldValue);
            }
            return target;
        }

        private static int ReadCount(byte[] input, ref int index, Type lengthType)
        {
            return Convert.ToInt32(Read(input, ref index, lengthType, null, null));
        }

        private static byte[] Take(byte[] input, ref int index, int count)
        {
            if (count < 0 || index + count > input.Length)
            {
                throw new ArgumentException("message has too few bytes", nameof(input));
            }
            var bytes = new byte[count];
            Array.Copy(input, index, bytes, 0, count);
            index += count;
            return bytes;
        }

        // Numbers in the machine's byte order, as BitConverter writes them (little-endian).
        private static byte[] PrimitiveBytes(object value)
        {
            var array = Array.CreateInstance(value.GetType(), 1);
            array.SetValue(value, 0);
            var bytes = new byte[Buffer.ByteLength(array)];
            Buffer.BlockCopy(array, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private static object PrimitiveValue(Type type, byte[] input, ref int index)
        {
            var array = Array.CreateInstance(type, 1);
            var size = Buffer.ByteLength(array);
            Buffer.BlockCopy(Take(input, ref index, size), 0, array, 0, size);
            return array.GetValue(0);
        }
    }
}
