/*
 * Converts a type keyword and a text value into a typed value, or a list of typed values, for a
 * parameter. Parse picks a converter from the keyword and hands it to ParseValue, which splits
 * brace-wrapped text into elements and sets IsListType. TypeName changes only when the keyword is
 * recognised. The Value setter adds double quotes to string values, while Parse stores them
 * without quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol_CSharp.ProtocolStruct;
using Protocol_CSharp;
using System.Reflection;

namespace CommunicationAPI
{
    internal class ParameterInfo
    {
        private dynamic _value = null;

        /// <summary>
        /// Reading Value returns whatever was stored last: Parse stores the raw converted value,
        /// but the setter may have added quotes.
        /// </summary>
        public dynamic Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // If TypeName is "String" (any case), assigning abc stores "abc" with the quotes
                // included. A value that Parse stored stays unquoted.
                if (TypeName.Equals("string", StringComparison.OrdinalIgnoreCase))
                    _value = "\"" + _value + "\"";
            }
        }
        public string TypeName { get; set; }
        /// <summary>
        /// Only ParseValue sets this flag, so the "String" case leaves it as it was.
        /// </summary>
        public bool IsListType { get; private set; }
        /// <summary>
        /// Returns false only for an unknown keyword; a value that fails to convert throws from
        /// Convert instead. The keywords are case-sensitive, so "bool" or "int32" return false.
        /// </summary>
        public bool Parse(string typeName, string value)
        {
            bool isParseType = true;
            switch (typeName)
            {
                case "INT16":
                    _value = ParseValue(value, v => Convert.ToInt16(v));
                    break;
                case "INT32":
                    _value = ParseValue(value, v => Convert.ToInt32(v));
                    break;
                case "U8":
                    _value = ParseValue(value, v => Convert.ToByte(v));
                    break;
                case "U16":
                    _value = ParseValue(value, v => Convert.ToUInt16(v));
                    break;
                case "U32":
                    _value = ParseValue(value, v => Convert.ToUInt32(v));
                    break;
                // Bool values are stored as bytes. "true" or " TRUE " gives 1 and "false" gives 0.
                // Any other text must parse as Int32: "5" gives 1, "0" and "-3" give 0.
                case "Bool":
                    _value = ParseValue(value, v =>
                    {
                        object setValue;
                        switch (v.Trim().ToUpper())
                        {
                            case "TRUE":
                                setValue = Convert.ToByte(1);
                                break;
                            case "FALSE":
                                setValue = Convert.ToByte(0);
                                break;
                            default:
                                int realValue = Convert.ToInt32(v);
                                setValue = (byte)(realValue > 0 ? 1 : 0);
                                break;
                        }
                        return setValue;
                    });
                    break;
                case "Float":
                    _value = ParseValue(value, v => Convert.ToSingle(v));
                    break;
                case "String":
                    // Only the double quotes at either end are removed, so "\"ab\"" becomes ab,
                    // and braces are not split into a list.
                    _value = value.Trim('"');
                    break;
                default:
                    isParseType = false;
                    break;
            }
            // On an unknown keyword, TypeName and _value keep their earlier contents.
            if (isParseType)
                TypeName = typeName;
            return isParseType;
        }
    
        /// <summary>
        /// Any '{' in the text makes it a list. For example, "{1,2,,3}" with the U8 converter gives
        /// List&lt;object&gt;{1,2,3} of bytes, because empty entries are dropped. Elements are
        /// passed to the converter untrimmed.
        /// </summary>
        private object ParseValue(string value, Func<string, object> convertFunc)
        {
            object result;
            if (value.Contains("{"))
            {
                string strValue = value.Trim(new[] { '{', '}' });
                result = new List<object>();
                var strArray = strValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var str in strArray)
                    ((List<object>)result).Add(convertFunc(str));
                IsListType = true;
            }
            else
            {
                result = convertFunc(value);
                IsListType = false;
            }
            return result;
        }
    }
}
