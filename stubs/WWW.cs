// Stand-in for UnityEngine.WWW: reads file:// URLs from disk; done from the frame after it was made,
// and usable in yield return.
using System.IO;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, System.IDisposable
    {
        byte[] bytes;
        readonly string path;
        readonly int startFrame;
        Texture2D decoded;

        public WWW(string url)
        {
            path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            startFrame = Engine.frame;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
        }

        public bool isDone { get { return Engine.frame > startFrame; } }

        public override bool keepWaiting { get { return !isDone; } }

        public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get { return decoded ?? (decoded = bytes == null ? null : Texture2D.Decode(bytes, Path.GetFileNameWithoutExtension(path))); }
        }

        /// <summary>Lets go of the bytes read; a texture already taken stays.</summary>
        public void Dispose() { bytes = null; }
    }
}
