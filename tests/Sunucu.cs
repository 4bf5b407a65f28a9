/*
 * Finds free ports and starts helper server processes for the tests. Baslat blocks on the child's
 * first output line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

// Testlerin kendi başlattığı stubs/ sunucuları: "hazir" yazınca dinliyordur.
public static class Sunucu
{
    /// <summary>
    /// Goes four levels above the output folder, for example from
    /// tests/bin/Debug/&lt;framework&gt;/ up to the folder that holds stubs/.
    /// </summary>
    public static readonly string Kok = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

    public static int BosPort()
    {
        TcpListener dinleyici = new TcpListener(IPAddress.Loopback, 0);
        dinleyici.Start();
        // Binding to port 0 lets the OS pick a free port. The listener is then stopped so the
        // server can take that port.
        int port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
        dinleyici.Stop();
        return port;
    }

    public static Process Baslat(string program, string argumanlar)
    {
        Process p = Process.Start(new ProcessStartInfo(program, argumanlar) { UseShellExecute = false, RedirectStandardOutput = true });
        if (p.StandardOutput.ReadLine() != "hazir")
            throw new InvalidOperationException(program + " " + argumanlar + " başlamadı");
        return p;
    }
}
