/*
 * Tests the window code in two ways. One runs the program in a child process that reads window
 * messages as "message wParam lParam" lines on standard input and prints what it did. The other
 * calls MsgProc directly and checks the message queue.
 */
using System.Diagnostics;
using Xunit;

public unsafe class WindowTests
{
    // Runs Game.exe as a user does, under the same Mono and MONO_CONFIG as the tests.
    static (int code, string output) Start(string input)
    {
        var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + typeof(Module).Assembly.Location + "\"")
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using (Process game = Process.Start(start))
        {
            // Closing input ends the message list. Output is read to the end before waiting, so a
            // full pipe cannot stall the child.
            game.StandardInput.Write(input);
            game.StandardInput.Close();
            string output = game.StandardOutput.ReadToEnd();
            Assert.True(game.WaitForExit(30000));
            return (game.ExitCode, output);
        }
    }

    [Fact]
    public void StartOpensTheWindowAndEndsWhenClosed()
    {
        // 256 is WM_KEYDOWN with wParam 65, and 16 is WM_CLOSE.
        var (code, output) = Start("256 65 0\n16 0 0\n");
        Assert.Equal(0, code);
        Assert.Contains("window class=Game title=Game size=640x480", output);
        Assert.Contains("message 256 wParam 65 lParam 0 returned 0", output);
        Assert.Contains("message 16 wParam 0 lParam 0 returned 0", output);
        // Empty input also exits with 0.
        Assert.Equal(0, Start("").code);
    }

    [Fact]
    public void MsgProcPostsQuitOnCloseAndDestroy()
    {
        tagMSG msg;
        foreach (uint message in new[] { 16u, 2u })
        {
            // WM_CLOSE (16) and WM_DESTROY (2) each post WM_QUIT (18). PeekMessageA removes it
            // with flag 1, and the message number is read at offset 4 of the MSG.
            Assert.Equal(0, Module.MsgProc(null, message, 0u, 0));
            Assert.Equal(1, Module.PeekMessageA(&msg, null, 0u, 0u, 1u));
            Assert.Equal(18u, *(uint*)((nint)(&msg) + 4));
        }
        Assert.Equal(0, Module.MsgProc(null, 256u, 65u, 0));
        // A key-down posts nothing.
        Assert.Equal(0, Module.PeekMessageA(&msg, null, 0u, 0u, 1u));
        // WM_PAINT (15) is passed through to DefWindowProcA.
        Assert.Equal(Module.DefWindowProcA(null, 15u, 0u, 0), Module.MsgProc(null, 15u, 0u, 0));
    }
}
