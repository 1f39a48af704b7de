/*
 * Holds a message as raw bytes instead of a typed object, so any command can pass through
 * ICmdWrapper without a matching class. Header fields are decoded on each read by mapping the
 * bytes onto MsgHeader, and CommandName writes straight into the first three bytes. Serialize
 * hands out a copy, while Deserialization refills the same list.
 */
using Kernel;
using Kernel.Interface.Protocol;
using System.Collections.Generic;

namespace Protocol_CSharp
{
    /****************************************************************************************
     *   CustomCmdはほかのインターフェースの物と違い、List<byte>型のバイト配列が入っている。
     *   CmdIDなどを読み取りたい時は、ICmdWrapperのCommandNameプロパティやMessageIDプロパティ、GetCmd()メソッド等を使用することで、
     *   List<byte>にもアクセスできる。
     *     
     *   通常のICmdWrapperの使い方は、Messenger.GetNewInfo()で取得できる。
     ****************************************************************************************/
    public class SorterCustomCmd : ICmdWrapper
    {
        private List<byte> _msg;

        public SorterCustomCmd(List<byte> msg)
        {
            // The bytes are copied, so later changes to the caller's list do not reach this
            // command; a null msg makes the List constructor throw.
            _msg = new List<byte>(msg);
        }

        /**************************************
         * ICmdWrapperインターフェース
         **************************************/

        /// <summary>
        /// コマンド番号の取得
        /// </summary>
        public uint CommandName
        {
            get
            {
                // The header is decoded anew on every get, so it reflects any change made through
                // the setter or Deserialization.
                var temp = ProtocolUtility.ByteToStructure<MsgHeader>(_msg);
                return temp.Name.CmdID;
            }
            set
            {
                var temp = value;
                // Only the low 24 bits are stored, big-endian in bytes 0 to 2: 0x123456 gives
                // 0x12, 0x34, 0x56. The message needs at least three bytes, or the indexer throws.
                _msg[2] = (byte)(temp & 0xFF);
                temp = temp >> 8;
                _msg[1] = (byte)(temp & 0xFF);
                temp = temp >> 8;
                _msg[0] = (byte)(temp & 0xFF);
            }
        }

        /// <summary>
        /// メッセージID
        /// </summary>
        public ushort MessageID
        {
            get
            {
                var temp = ProtocolUtility.ByteToStructure<MsgHeader>(_msg);
                return temp.MessageID;
            }
        }

        public object GetCmd()
        {
            return _msg;
        }
        public bool Serialize(ref List<byte> output)
        {
            // A new list is returned, so the caller cannot alter _msg through output.
            output = new List<byte>(_msg);
            return true;
        }

        public bool Deserialization(List<byte> input)
        {
            // The list object is kept and refilled, so a reference obtained earlier from GetCmd
            // sees the new bytes.
            _msg.Clear();
            _msg.AddRange(input);
            return true;
        }

        public void Clear()
        {
        }
        public bool Equals(ICmdWrapper cmdWrapper)
        {
            // 比較はインターフェースが似ている場合だけ実装
            // 異なる場合や比較しない場合は無条件でtrue
            return true;
        }
    }
}
