/*
 * Wraps one instance of a message type T behind ICmdWrapper. The constructor creates that instance
 * and uses reflection to look for public Serialize(ref List<byte>) and Deserialize(List<byte>)
 * methods on T, binding any it finds as delegates on the instance. Serialize and Deserialization
 * use those delegates when present and otherwise fall back to ProtocolBuffers. CommandName and
 * MessageID read T's public field named Header by reflection and yield 0 when T has none.
 */
using Kernel;
using Kernel.Interface.Protocol;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Protocol_CSharp
{
    public class SorterCmdWrapper<T> : ICmdWrapper where T : new()
    {

        protected T _command = default(T);


        protected delegate bool DeserializeFunction(List<byte> input);
        protected delegate bool SerializeFunction(ref List<byte> output);

        protected SerializeFunction _serializeFunction = null;
        protected DeserializeFunction _deserializeFunction = null;

        public SorterCmdWrapper()
        {
            // 高いところで_deserializeFunctionやら_serializeFunction用のデリゲートを作っておき、
            // メッセージの時点で使用することで、戦場との点が生まれていた。
            // 高いところで_deserializeFunctionやら_serializeFunction用のデリゲートを作っておき、そこでタイプチェックを行うことで
            // メッセージの時点で処理を分岐する必要がなくなります。
            // メッセージでif分などをした結果、戦場との差が生まれていると認識しています。
            var type = typeof(T);
            // For a reference type T the default is null, so an instance is created here; for a
            // value type T the zeroed struct already present is kept.
            if (_command == null)
            {
                _command = Activator.CreateInstance<T>();
            }

            // The lookup matches only a public method whose single parameter is exactly ref
            // List<byte>; it must also return bool, or CreateDelegate throws.
            var info_serialize_function = type.GetMethod("Serialize", new Type[] { typeof(List<byte>).MakeByRefType() });
            if (info_serialize_function != null)
            {
                // The delegate targets _command itself, so for a class T the custom serializer
                // works on the same object GetCmd returns.
                _serializeFunction = (SerializeFunction)info_serialize_function.CreateDelegate(typeof(SerializeFunction), _command);
            }

            var info_deserialization_function = type.GetMethod("Deserialize", new Type[] { typeof(List<byte>) });
            if (info_deserialization_function != null)
            {
                _deserializeFunction = (DeserializeFunction)info_deserialization_function.CreateDelegate(typeof(DeserializeFunction), _command);
            }
        }

        public uint CommandName
        {
            // Returns 0 when T has no public Header field or the field is null, and the setter
            // then does nothing.
            get { return CommandHeader != null ? CommandHeader.Name.CmdID : 0; }
            set { if (CommandHeader != null) CommandHeader.Name.CmdID = value; }
        }


        public ushort MessageID
        {
            get { return (ushort)(CommandHeader != null ? CommandHeader.MessageID : 0); }
        }


        private MsgHeader CommandHeader
        {
            get
            {
                var type = typeof(T);
                // GetField finds only a public field named exactly Header, so renaming that field
                // in a message class makes CommandName and MessageID fall back to 0.
                var info = type.GetField("Header");
                MsgHeader msgHeader = null;
                if (info != null)
                {
                    msgHeader = (MsgHeader)info.GetValue(_command);
                }
                return msgHeader;
            }
        }

        public object GetCmd()
        {
            return _command;
        }


        /// <summary>
        /// Returns true whenever T supplies its own Serialize, whatever that method reports.
        /// </summary>
        public bool Serialize(ref List<byte> output)
        {
            //プロトコルから専用のSerializeがあればそちらへ
            if (_serializeFunction != null)
            {
                _serializeFunction(ref output);
                return true;
            }

            using (var pb = new ProtocolBuffers())
            {
                try
                {
                    output = pb.SerializedProtocol(_command);
                }
                catch (Exception e)
                {
                    // On an exception, output is left as passed in and false is returned.
                    return false;
                }
            }

            return true;
        }

        public bool Deserialization(List<byte> input)
        {
            //プロトコルから専用のDeserializatonがあればそちらへ
            if (_deserializeFunction != null)
            {
                // The type's own Deserialize decides success here; its bool result is passed
                // straight through.
                return _deserializeFunction(input);
            }

            using (var pb = new ProtocolBuffers())
            {
                try
                {
                    // _command is passed by ref, so the deserializer can fill or replace the
                    // instance that GetCmd later returns.
                    pb.DeserializeProtocol<T>(input, ref _command);
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void Clear()
        {
        }
        /// <summary>
        /// Gives true for any argument, including null, unless a subclass overrides it.
        /// </summary>
        public virtual bool Equals(ICmdWrapper cmdWrapper)
        {
            return true;
        }

        public ICmdWrapper DeepCopy()
        {
            return null;
        }
    }
}
