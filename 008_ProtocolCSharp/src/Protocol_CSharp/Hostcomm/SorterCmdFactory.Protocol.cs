/*
 * Protocol<T> ties a message type T to the generic wrapper: calling GetCmdWrapper on it returns a
 * new SorterCmdWrapper<T>, which builds its own T instance. IProtocol lets callers hold protocols
 * of different T in one collection and get a wrapper without knowing T.
 */
using Kernel.Interface.Protocol;

namespace Protocol_CSharp
{
    public partial class SorterCmdFactory : ICmdFactory
    {

        /// <summary>
        /// クラス型、構造体型として使用できる型をProtocolの制約としている。
        /// 指定する型は必ずシリアライズ可能な型であること。
        ///
        /// プロトコル構造体は基本的にクラスであるべきだが、new()制約が入っているため構造体でも利用できる。
        /// </summary>

        static readonly object lockObject = new object();

        // プロトコルの型を保持する構造体
        protected struct Protocol<T> : IProtocol
                    where T : new()
        {
            /// <summary>
            /// Each call creates a new wrapper and with it a new T, so two calls never hand out the
            /// same command object; keep the returned wrapper and reach its instance through
            /// GetCmd.
            /// </summary>
            public ICmdWrapper GetCmdWrapper()
            {
                //この時点でプロトコルのインスタンスを生成しているので、
                //既に生成済みの場合、インスタンスが分からなくなる、
                //そのためGetCmdでインスタンスを取得できるようにWrapperクラスを生成している
                return new SorterCmdWrapper<T>();
            }
        }

        // Protocolにしたいものは基本的に値型
        protected interface IProtocol
        {
            /// <summary>
            /// プロトコルの種類に依存しないフォーマットで使用できるWrraper取得
            /// </summary>
            /// <returns>
            /// 任意の型に対するWrapperを返却する
            /// Wrappet型から任意のプロトコルを取得してください。
            /// プロトコルIDが列挙されているファイルからプロトコルを一意に取得できる型へダウンキャストしてください
            /// 例：
            /// ILightRioWrapper rio_wrapper=(ILightRioWrapper)GetCmdWrapper();
            /// var consol_req = (ProtocolStructConcoleServer.Request_nop_SyncSession)rio_wrapper.GetCmd();
            /// rio_wrapper.GetCmd()の戻り値はobjecctなので、具体的なプロトコルを指定できるようにダウンキャスト
            /// </returns>
            ICmdWrapper GetCmdWrapper();
        }
   }
}
