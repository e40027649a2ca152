/*
 * Connects as a client to the object that ClIpcServer publishes over .NET Remoting IPC, giving
 * another process a proxy whose DataTransfer reaches the running instance.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace GaldaRen {
	/// <summary>
	/// 起動済みのアプリへ引数を渡す IPC クライアント
	/// </summary>
	public class ClIpcClient {
		public ClRemoteObject remoteObject;

		public ClIpcClient() {
			ChannelServices.RegisterChannel(new IpcClientChannel(), false);
			remoteObject = (ClRemoteObject)Activator.GetObject(typeof(ClRemoteObject), "ipc://" + ClIpcServer.PortName + "/" + ClIpcServer.ObjectUri);
		}
	}
}
