// Stand-in of the Unity engine: WWW. It never touches the network: every request is done at once, with an error.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, System.IDisposable
	{
		public WWW(string url) { this.url = url; }

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "Cannot connect to destination host"; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return null; } }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }
	}
}
