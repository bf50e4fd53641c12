// Stand-in for the Unity engine's render side: Camera, Light, ParticleSystem, AudioSource, meshes, textures, terrain, XR settings.
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum StereoTargetEyeMask { None, Left, Right, Both }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public StereoTargetEyeMask stereoTargetEye = StereoTargetEyeMask.Both;

        public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// There is no Stop here and isPlaying stays true after Play, whereas in Unity it turns
        /// false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Mesh : Object { }
    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class TerrainData : Object { }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    /// <summary>Pixels read from the screen come out blank; EncodeToPNG writes a real PNG of them.</summary>
    public class Texture2D : Object
    {
        readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int x, int y) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int row = 0; row < height; row++) raw.Write(new byte[1 + width * 4]);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new[] { Big(width), Big(height), new byte[] { 8, 6, 0, 0, 0 } }.SelectMany(b => b).ToArray());
            Chunk(png, "IDAT", ZLibStream(raw.ToArray()));
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] ZLibStream(byte[] data)
        {
            var o = new MemoryStream();
            using (var z = new ZLibStream(o, CompressionLevel.Optimal)) z.Write(data);
            return o.ToArray();
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        static byte[] Big(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(Big(data.Length));
            s.Write(body);
            s.Write(Big((int)Crc(body)));
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string[] supportedDevices = { "None", "cardboard" };
        public static string loadedDeviceName = "";
        public static bool enabled;

        public static void LoadDeviceByName(string name)
        {
            // The name is set at once here and XRSettings.enabled is left as it was, whereas Unity
            // loads the device at the end of the frame.
            loadedDeviceName = supportedDevices.Contains(name) && name != "None" ? name : "";
            Debug.Log("XR device loaded: " + loadedDeviceName);
        }
    }
}
