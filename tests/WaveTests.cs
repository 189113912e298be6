/*
 * Tests the wave reader against RIFF files written to the temp folder. Opening must find the
 * format and data chunks past other chunks, and reading streams the data in pieces until a read
 * returns zero bytes. Reset rewinds, and reopening and destroying release the file and the format
 * block. The reader is constructed in module memory, and OpenWaveSoundRead must come before any
 * read. Its format pointer sits at 0 and the data size at 12.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public unsafe class WaveTests
{
    static string Write(string name, string form, params (string id, byte[] data)[] chunks)
    {
        var body = new MemoryStream();
        var writer = new BinaryWriter(body);
        // The form type comes right after the RIFF size, before the chunks.
        writer.Write(Encoding.ASCII.GetBytes(form));
        foreach (var (id, data) in chunks)
        {
            writer.Write(Encoding.ASCII.GetBytes(id));
            writer.Write(data.Length);
            writer.Write(data);
            // RIFF chunks start on even offsets, so an odd-length chunk gets one pad byte that its
            // size does not count.
            if (data.Length % 2 == 1)
            {
                writer.Write((byte)0);
            }
        }
        string path = Path.Combine(Path.GetTempPath(), name);
        // The RIFF size covers the form type and every chunk with its padding, but not the 8-byte
        // RIFF header.
        File.WriteAllBytes(path, Encoding.ASCII.GetBytes("RIFF").Concat(BitConverter.GetBytes((int)body.Length)).Concat(body.ToArray()).ToArray());
        return path;
    }

    // A format chunk: the tag, 2 channels, 22050 Hz, 16 bits, then any extra bytes.
    static byte[] Format(ushort tag, params byte[] extra) =>
        new[] { BitConverter.GetBytes(tag), new byte[] { 2, 0 }, BitConverter.GetBytes(22050), BitConverter.GetBytes(88200), new byte[] { 4, 0, 16, 0 }, extra }.SelectMany(b => b).ToArray();

    static CWaveSoundRead* Open(string path, out int hr)
    {
        CWaveSoundRead* wave = Module.ConstructWaveSoundRead((CWaveSoundRead*)Module.@new(48u));
        hr = Module.OpenWaveSoundRead(wave, ModuleTests.Text(path));
        return wave;
    }

    static byte[] ReadAll(CWaveSoundRead* wave, uint piece)
    {
        var all = new List<byte>();
        byte[] buffer = new byte[piece];
        uint got;
        fixed (byte* bytes = buffer)
        {
            do
            {
                Assert.Equal(0, Module.ReadWaveSoundRead(wave, piece, bytes, &got));
                all.AddRange(buffer.Take((int)got));
            }
            while (got > 0);
        }
        return all.ToArray();
    }

    [Fact]
    public void PcmWaveReadsBackAsWritten()
    {
        byte[] samples = new byte[10000];
        new Random(1).NextBytes(samples);
        // A 3-byte junk chunk with its pad comes before fmt, and another chunk follows data, so
        // opening must skip both.
        string path = Write("game-pcm.wav", "WAVE", ("junk", new byte[3]), ("fmt ", Format(1)), ("data", samples), ("junk", new byte[] { 9, 9 }));
        CWaveSoundRead* wave = Open(path, out int hr);
        Assert.Equal(0, hr);
        byte* format = *(byte**)wave;
        // 88200 bytes per second is 22050 times the 4-byte block of two 16-bit samples. cbSize at
        // 16 reads 0 even though the file's PCM fmt chunk has only 16 bytes.
        Assert.Equal(new[] { 1, 2, 22050, 16, 0 }, new[] { *(ushort*)format, *(ushort*)(format + 2), *(int*)(format + 4), *(ushort*)(format + 14), *(ushort*)(format + 16) });
        Assert.Equal(samples.Length, *(int*)((nint)wave + 12));
        // 3000-byte pieces come back as 3000, 3000, 3000, 1000, then 0.
        Assert.Equal(samples, ReadAll(wave, 3000u));
        Assert.Equal(0, Module.ResetWaveSoundRead(wave));
        // After the reset, 8193, then 1807, then 0.
        Assert.Equal(samples, ReadAll(wave, 8193u));
        Module.DestroyWaveSoundRead(wave);
        Assert.Equal(0, *(int*)wave);
    }

    [Fact]
    public void ReopeningClosesTheEarlierFile()
    {
        string path = Write("game-reopen.wav", "WAVE", ("fmt ", Format(1)), ("data", new byte[] { 5, 6 }));
        CWaveSoundRead* wave = Open(path, out int hr);
        Assert.Equal(0, hr);
        // Counts this process's open descriptors on Linux; reopening must not leave one more.
        int files = Directory.GetFiles("/proc/self/fd").Length;
        Assert.Equal(0, Module.OpenWaveSoundRead(wave, ModuleTests.Text(path)));
        Assert.Equal(files, Directory.GetFiles("/proc/self/fd").Length);
        Assert.Equal(new byte[] { 5, 6 }, ReadAll(wave, 2u));
        Module.DestroyWaveSoundRead(wave);
    }

    [Fact]
    public void OtherFormatsKeepTheirExtraBytes()
    {
        // Tag 3 with cbSize 2 and two extra bytes, which must appear at 18 and 19 of the format
        // block.
        string path = Write("game-extra.wav", "WAVE", ("fmt ", Format(3, 2, 0, 0xAA, 0xBB)), ("data", new byte[] { 1, 2, 3, 4 }));
        CWaveSoundRead* wave = Open(path, out int hr);
        Assert.Equal(0, hr);
        byte* format = *(byte**)wave;
        Assert.Equal(new[] { 3, 2, 0xAA, 0xBB }, new int[] { *(ushort*)format, *(ushort*)(format + 16), format[18], format[19] });
        // Pieces of 3, then 1, then 0.
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, ReadAll(wave, 3u));
        Module.DestroyWaveSoundRead(wave);
    }

    [Fact]
    public void BadFilesGiveNoFormatBlock()
    {
        // Three failures: a missing file, a non-WAVE form type, and a fmt chunk of 14 bytes, short
        // of the 16-byte fixed format.
        string[] paths =
        {
            Path.Combine(Path.GetTempPath(), "game-missing.wav"),
            Write("game-avi.wav", "AVI ", ("fmt ", Format(1)), ("data", new byte[4])),
            Write("game-short.wav", "WAVE", ("fmt ", Format(1).Take(14).ToArray()), ("data", new byte[4])),
        };
        // Makes sure the first path does not exist.
        File.Delete(paths[0]);
        foreach (string path in paths)
        {
            CWaveSoundRead* wave = Open(path, out int hr);
            Assert.True(hr < 0, path);
            // Failure leaves no format block, and DestroyWaveSoundRead must still be callable.
            Assert.Equal(0, *(int*)wave);
            Module.DestroyWaveSoundRead(wave);
        }
    }
}
