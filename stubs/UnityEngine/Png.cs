// Stand-in for the engine's PNG codec behind Texture2D.EncodeToPNG and LoadImage: 8-bit RGBA,
// rows stored bottom-up as Unity keeps them.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	internal static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		internal static byte[] Encode(int w, int h, Color[] pixels) {
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) {
					Color c = pixels[y * w + x];
					raw.WriteByte(B(c.r)); raw.WriteByte(B(c.g)); raw.WriteByte(B(c.b)); raw.WriteByte(B(c.a));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(Signature, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		internal static bool Decode(byte[] data, Texture2D into) {
			// Only 8-bit, non-interlaced RGB or RGBA PNG data decodes here, and JPG data always
			// gives false. Unity's LoadImage also reads JPG and other PNG formats.
			if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80) return false;
			int pos = 8, w = 0, h = 0, type = 0;
			var idat = new MemoryStream();
			while (pos + 8 <= data.Length) {
				int len = Get(data, pos);
				string kind = Encoding.ASCII.GetString(data, pos + 4, 4);
				if (kind == "IHDR") {
					w = Get(data, pos + 8); h = Get(data, pos + 12);
					type = data[pos + 17];
					if (data[pos + 16] != 8 || (type != 6 && type != 2) || data[pos + 20] != 0) return false;
				} else if (kind == "IDAT") idat.Write(data, pos + 8, len);
				pos += 12 + len;
			}
			int bpp = type == 6 ? 4 : 3, stride = w * bpp;
			idat.Position = 0;
			var raw = new MemoryStream();
			using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
			byte[] r = raw.ToArray();
			var pixels = new Color[w * h];
			var prev = new byte[stride];
			for (int row = 0; row < h; row++) {
				int f = r[row * (stride + 1)];
				var line = new byte[stride];
				Array.Copy(r, row * (stride + 1) + 1, line, 0, stride);
				for (int i = 0; i < stride; i++) {
					int a = i >= bpp ? line[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
					line[i] = (byte)(line[i] + add);
				}
				int y = h - 1 - row;
				for (int x = 0; x < w; x++)
					pixels[y * w + x] = new Color(line[x * bpp] / 255f, line[x * bpp + 1] / 255f, line[x * bpp + 2] / 255f, bpp == 4 ? line[x * bpp + 3] / 255f : 1);
				prev = line;
			}
			into.Resize(w, h, pixels);
			return true;
		}

		static int Paeth(int a, int b, int c) {
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
		static byte B(float v) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255); }
		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static int Get(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
		static void Chunk(Stream s, string kind, byte[] body) {
			var head = new byte[8];
			Put(head, 0, body.Length);
			Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			var crc = new byte[4];
			Put(crc, 0, (int)Crc(head, body));
			s.Write(crc, 0, 4);
		}
		static uint Crc(byte[] head, byte[] body) {
			uint c = 0xFFFFFFFF;
			for (int i = 4; i < 8 + body.Length; i++) {
				c ^= i < 8 ? head[i] : body[i - 8];
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}
	}
}
