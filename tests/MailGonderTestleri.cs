/*
 * Sends mail through a local SMTP test server that each test instance starts. The server stores
 * each accepted message as an .eml file in a fresh temporary folder. The tests then read that
 * folder to check headers, body and attachment, or check the exceptions thrown for a wrong
 * password and a missing attachment.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using VeriVegaBaglanti;
using Xunit;

public class MailGonderTestleri : IDisposable
{
    readonly int port = Sunucu.BosPort();
    /// <summary>
    /// Each instance gets a new folder, so the .eml search sees only this test's mail.
    /// </summary>
    readonly string klasor = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    readonly Process sunucu;

    public MailGonderTestleri()
    {
        sunucu = Sunucu.Baslat("node", "\"" + Path.Combine(Sunucu.Kok, "stubs/smtp/sunucu.js") + "\" " + port + " vega@ornek.com gizli \"" + klasor + "\"");
        // Deneme sunucusunun kendinden imzalı sertifikası kabul edilir.
        ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
    }

    public void Dispose()
    {
        sunucu.Kill();
    }

    [Fact]
    public void EkliHtmlMailGider()
    {
        string ek = Path.Combine(klasor, "fatura.txt");
        File.WriteAllText(ek, "toplam 42 TL");
        YardimciIslemler.MailGonder("127.0.0.1", port, "vega@ornek.com", "gizli", "vega@ornek.com", "musteri@ornek.com",
            "Fatura", "<b>Merhaba</b>", new[] { ek });

        string eml = File.ReadAllText(Directory.GetFiles(klasor, "*.eml")[0]);
        Assert.Contains("From: vega@ornek.com", eml);
        Assert.Contains("To: musteri@ornek.com", eml);
        Assert.Contains("Subject: Fatura", eml);
        Assert.Contains("text/html", eml);
        Assert.Contains("<b>Merhaba</b>", eml);
        Assert.Contains("filename=fatura.txt", eml);
        // The attachment is checked as the Base64 of its UTF-8 text, so the file content has to
        // arrive and not just its name.
        Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("toplam 42 TL")), eml);
    }

    [Fact]
    public void YanlisParolaSmtpExceptionOlur()
    {
        Assert.Throws<SmtpException>(() => YardimciIslemler.MailGonder("127.0.0.1", port, "vega@ornek.com", "yanlis",
            "vega@ornek.com", "musteri@ornek.com", "Konu", "Gövde", null));
    }

    [Fact]
    public void OlmayanEkGondermeyiDurdurur()
    {
        Assert.Throws<FileNotFoundException>(() => YardimciIslemler.MailGonder("127.0.0.1", port, "vega@ornek.com", "gizli",
            "vega@ornek.com", "musteri@ornek.com", "Konu", "Gövde", new[] { Path.Combine(klasor, "yok.pdf") }));
        // Finding no .eml file shows that the missing attachment stopped the send before anything
        // reached the server.
        Assert.Empty(Directory.GetFiles(klasor, "*.eml"));
    }
}
