/*
 * Checks the plug-in from start to finish. It writes two one-second WAV files into a new temporary
 * folder and feeds Main four camera distances through standard input. Then it compares each line
 * Main prints with the expected lines.
 */
using System;
using System.IO;
using Xunit;

public class Tests
{
    static void WriteWav(string path, short amplitude)
    {
        using BinaryWriter w = new BinaryWriter(File.Create(path));
        // The header is the standard 44-byte PCM WAV header for mono, 16-bit, 8000 Hz audio, so
        // 8000 two-byte samples exactly fill the 16000-byte data chunk.
        w.Write("RIFF"u8); w.Write(36 + 16000); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1);
        w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
        w.Write("data"u8); w.Write(16000);
        // Samples alternate between plus and minus the amplitude, so the clip's mean absolute
        // level depends only on the amplitude.
        for (int i = 0; i < 8000; i++) w.Write((short)(i % 2 == 0 ? amplitude : -amplitude));
    }

    [Fact]
    public void GNearTheSpeakerPlaysEachSongInNameOrderThenSwitchesOff()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        WriteWav(Path.Combine(folder, "b quiet.wav"), 300);
        WriteWav(Path.Combine(folder, "a loud.wav"), 16000);
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader("5\n1\n1\n1\n"));
        Console.SetOut(output);
        Program.Main(new[] { folder });
        // The first press, at distance 5, shows no label and leaves the scale at 1.0. The last
        // empty string comes from splitting after the final newline.
        Assert.Equal(new[] { "¡El Mod JBL Multi-Canción de Teldaza está listo!", "[] 1.0", "[♪ a loud ♪] 2.5",
            "[♪ b quiet ♪] 1.0", "[¡ APAGADO !] 1.0", "" }, output.ToString().Split(Environment.NewLine));
    }
}
