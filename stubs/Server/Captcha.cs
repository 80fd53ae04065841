// Stand-in for the web API server: captcha codes, random and single-use, drawn as a PNG.
using System.IO.Compression;
using System.Security.Cryptography;

namespace QuaviTix.Server;

public class Captcha
{
    readonly Dictionary<string, string> _codes = new();

    /// <summary>A new key and code; the code is printed on the console as `captcha KEY CODE`.</summary>
    public (string Key, string Code) Create()
    {
        var key = Guid.NewGuid().ToString("N");
        var code = RandomNumberGenerator.GetInt32(10000).ToString("D4");
        lock (_codes)
            _codes[key] = code;
        Console.WriteLine($"captcha {key} {code}");
        return (key, code);
    }

    /// <summary>True once for the right code of a key; the key is spent either way.</summary>
    public bool Check(string key, string code)
    {
        lock (_codes)
            return key != null && _codes.Remove(key, out var expected) && expected == code;
    }

    static readonly string[] Digits = { "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
                                        "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111" };

    /// <summary>The code drawn in 3x5 digits, four pixels a dot, as a grey PNG.</summary>
    public static byte[] Png(string code)
    {
        const int scale = 4, width = 18 * scale, height = 7 * scale;
        var rows = new byte[height * (width + 1)];
        for (var y = 0; y < height; y++)
        {
            rows[y * (width + 1)] = 0;
            for (var x = 0; x < width; x++)
            {
                int cx = x / scale - 1, cy = y / scale - 1, digit = cx / 4, col = cx % 4;
                var on = cx >= 0 && cy >= 0 && cy < 5 && digit < code.Length && col < 3 && Digits[code[digit] - '0'][cy * 3 + col] == '1';
                rows[y * (width + 1) + 1 + x] = on ? (byte)0 : (byte)255;
            }
        }
        using var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new byte[13];
        WriteInt(header, 0, width);
        WriteInt(header, 4, height);
        header[8] = 8; // bit depth; colour type 0 is grey
        Chunk(png, "IHDR", header);
        using (var data = new MemoryStream())
        {
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
                z.Write(rows);
            Chunk(png, "IDAT", data.ToArray());
        }
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void WriteInt(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        var bytes = new byte[12 + data.Length];
        WriteInt(bytes, 0, data.Length);
        System.Text.Encoding.ASCII.GetBytes(type).CopyTo(bytes, 4);
        data.CopyTo(bytes, 8);
        WriteInt(bytes, 8 + data.Length, (int)Crc(bytes.AsSpan(4, 4 + data.Length)));
        png.Write(bytes);
    }

    static uint Crc(ReadOnlySpan<byte> bytes)
    {
        var crc = 0xFFFFFFFFu;
        foreach (var b in bytes)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }
}
