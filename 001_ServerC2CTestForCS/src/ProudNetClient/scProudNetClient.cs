using Nettention.Proud;
using UnityEngine;

namespace ProudNetClient
{
	/// <summary>
	/// Owns the connection to the game server and hands what arrives to the attached stubs each frame.
	/// </summary>
	public class scProudNetClient : MonoBehaviour {
		public static scProudNetClient Instance;

		// The game server's address and port: this machine and DuelServer's port unless set otherwise.
		public string serverAddress = "127.0.0.1";
		public int serverPort = 35475;

		private NetClient mNetClient;

		public NetClient netClient {
			get { return mNetClient; }
		}

		// True once the server has given this client its HostID.
		public bool IsConnected {
			get { return mNetClient.HasServerConnection(); }
		}

		void Awake () {
			Instance = this;
			mNetClient = new NetClient();
		}

		void Start () {
			mNetClient.Connect(serverAddress, serverPort);
		}

		void Update () {
			mNetClient.FrameMove();
		}

		void OnDestroy () {
			mNetClient.Disconnect();
		}
	}
}
