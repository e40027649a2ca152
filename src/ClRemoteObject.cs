/*
 * Exposes a by-reference remote object: a caller invokes DataTransfer with file paths, and each
 * handler subscribed to OnTransfer gets them wrapped in ClFilepathEventArg.
 */
using System;

namespace GaldaRen {
	public class ClRemoteObject : System.MarshalByRefObject {
		public delegate void CallEventHandler(ClFilepathEventArg e);
		public event CallEventHandler OnTransfer;

		// リースを無期限に（アイドル後も二重起動から呼べるように）
		public override object InitializeLifetimeService() {
			return null;
		}

		public void DataTransfer(string[] _filepathArray) {
			// With no subscribers the event is null, so the paths are dropped without error.
			if (OnTransfer != null) {
				OnTransfer(new ClFilepathEventArg(_filepathArray));
			}
		}

		public class ClFilepathEventArg:EventArgs {
			public string[] filepathArray { get; set; }

			public ClFilepathEventArg(string[] _filepathArray) {
				this.filepathArray = _filepathArray;
			}
		}
	}
}
