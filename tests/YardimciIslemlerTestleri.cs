/*
 * Covers registry read and write on Mono's temp-folder registry, the random code generators, the
 * MD5 text form and string padding. Test parallelization is turned off for the whole assembly
 * because the tests share process-wide settings such as the UDL file and environment variables.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VeriVegaBaglanti;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class YardimciIslemlerTestleri
{
    [Fact]
    public void RegistryAyariYazilirVeOkunur()
    {
        // Mono'nun kayıt defteri geçici bir klasörde tutulur.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
        // Before the product key exists, writing returns false and reading returns null.
        Assert.False(YardimciIslemler.RegistryeYaz("Sunucu", "x"));
        Assert.Null(YardimciIslemler.RegistrydenOku("Sunucu"));

        // Ürün anahtarını kurulum programı gibi açar; giriş derlemesi olmayınca Mono'da
        // Application.ProductName kütüphanenin kendi adıdır.
        Registry.LocalMachine.CreateSubKey("SOFTWARE\\veriBaglanti").Close();
        Assert.True(YardimciIslemler.RegistryeYaz("Sunucu", "vega01"));
        // Reading with a name in different letter case still finds the value.
        Assert.Equal("vega01", YardimciIslemler.RegistrydenOku("SUNUCU"));
        Assert.Null(YardimciIslemler.RegistrydenOku("Yazilmadi"));
    }

    [Fact]
    public void RastgeleKodlar()
    {
        Assert.Matches("^[0-9]{8}$", YardimciIslemler.GenerateRandomCode());
        Assert.Matches("^[A-Za-z0-9]{20}$", YardimciIslemler.GetRandomAlphanumericString(20));
        // A negative length, a null character set and an empty character set are each rejected.
        Assert.Throws<ArgumentException>(() => YardimciIslemler.GetRandomString(-1, "ab"));
        Assert.Throws<ArgumentNullException>(() => YardimciIslemler.GetRandomString(3, null));
        Assert.Throws<ArgumentException>(() => YardimciIslemler.GetRandomString(3, ""));
    }

    [Fact]
    public void Md5BilinenOzet()
    {
        // The digest is compared in uppercase, hyphen-separated hex form.
        Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", YardimciIslemler.Md5Sifrele("abc"));
    }

    [Fact]
    public void StringTamamla()
    {
        Assert.Equal("00042", YardimciIslemler.StringTamamla("42", 5, "0", "başa"));
        Assert.Equal("42000", YardimciIslemler.StringTamamla("42", 5, "0", "sona"));
        Assert.Equal("123456", YardimciIslemler.StringTamamla("123456", 5, "0", "başa"));
        // The fill string is added (target minus length) times, not until the target length is
        // reached: 5 - 2 = 3 copies of "ab" give eight characters.
        Assert.Equal("ababab42", YardimciIslemler.StringTamamla("42", 5, "ab", "başa"));
    }
}
