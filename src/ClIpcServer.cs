using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace GaldaRen {
	/// <summary>
	/// 二重起動時に引数を受け取る IPC サーバ
	/// </summary>
	public class ClIpcServer {
		public const string PortName = "GaldaRen";
		public const string ObjectUri = "ClRemoteObject";

		public interface ClIpcServerDelegate {
			void OnTransfer(ClRemoteObject.ClFilepathEventArg ea);
		}

		public ClIpcServer(ClIpcServerDelegate _delegate) {
			ChannelServices.RegisterChannel(new IpcServerChannel(PortName), false);
			// Marshal registers this single instance, so every client call reaches the same object
			// and its subscribed handler.
			var remoteObject = new ClRemoteObject();
			remoteObject.OnTransfer += _delegate.OnTransfer;
			RemotingServices.Marshal(remoteObject, ObjectUri, typeof(ClRemoteObject));
		}
	}
}
