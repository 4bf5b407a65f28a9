/*
 * Runs SqlIslemleri against the local TDS server backed by SQLite and reaches it through a .udl
 * file. The constructor writes that file with the server's port, so each test points at its own
 * server and an empty database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using VeriVegaBaglanti;
using Xunit;

public class SqlIslemleriTestleri : IDisposable
{
    // Mono bu Windows yolunu bulunulan klasörde bu adı taşıyan tek bir dosya olarak okur.
    const string UdlYolu = "C:\\Program Files\\Common Files\\System\\Ole DB\\Data Links\\vegacon.udl";
    readonly Process sunucu;

    public SqlIslemleriTestleri()
    {
        int port = Sunucu.BosPort();
        // For a base directory ending in bin/Debug/<framework>, this gives Debug, so the server
        // build of the same configuration is launched.
        string yapilandirma = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
        string dll = Path.Combine(Sunucu.Kok, "stubs/SqlSunucu/bin", yapilandirma, "net10.0/SqlSunucu.dll");
        // A new temp file gives each test instance an empty SQLite database.
        sunucu = Sunucu.Baslat("dotnet", "\"" + dll + "\" " + port + " \"" + Path.GetTempFileName() + "\"");
        File.WriteAllText(UdlYolu, "[oledb]\r\n; Everything after this line is an OLE DB initstring\r\nProvider=SQLOLEDB.1;Data Source=127.0.0.1," + port + ";User ID=sa;Password=vega\r\n");
    }

    public void Dispose()
    {
        sunucu.Kill();
    }

    [Fact]
    public void TabloKurulurDoldurulurVeOkunur()
    {
        SqlIslemleri.InsertUpdateDeleteYap("CREATE TABLE Sehir (Id INTEGER, Ad TEXT, Nufus REAL)");
        SqlIslemleri.InsertUpdateDeleteYap("INSERT INTO Sehir VALUES (6, 'Ankara', 5.8), (35, 'İzmir', NULL)");

        DataTable dt = SqlIslemleri.VerileriTabloyaDoldur("SELECT * FROM Sehir ORDER BY Id");
        Assert.Equal(new[] { "Id", "Ad", "Nufus" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName, dt.Columns[2].ColumnName });
        Assert.Equal(2, dt.Rows.Count);
        // Integer columns come back as long and REAL columns as double, because the server picks
        // bigint or float from the values. The NULL in Nufus becomes DBNull.
        Assert.Equal(new object[] { 6L, "Ankara", 5.8 }, dt.Rows[0].ItemArray);
        Assert.Equal(new object[] { 35L, "İzmir", DBNull.Value }, dt.Rows[1].ItemArray);

        Assert.Equal("2", SqlIslemleri.TekVeriOku("SELECT COUNT(*) FROM Sehir"));
        // A query that returns no rows yields an empty string, not null.
        Assert.Equal("", SqlIslemleri.TekVeriOku("SELECT Ad FROM Sehir WHERE Id = 0"));
    }

    [Fact]
    public void SunucununReddettigiSqlSqlExceptionOlur()
    {
        SqlException se = Assert.Throws<SqlException>(() => SqlIslemleri.InsertUpdateDeleteYap("INSERT INTO Yok VALUES (1)"));
        Assert.Contains("no such table: Yok", se.Errors[0].Message);
        Assert.Throws<SqlException>(() => SqlIslemleri.TekVeriOku("SELECT * FROM Yok"));
        Assert.Throws<SqlException>(() => SqlIslemleri.VerileriTabloyaDoldur("SELEC 1"));
    }

    [Fact]
    public void ProviderSatiriYoksaBaglantiAcilmaz()
    {
        // Overwriting the constructor's file with one that has no Provider line makes even a
        // trivial query throw before it returns a value.
        File.WriteAllText(UdlYolu, "[oledb]\r\nData Source=127.0.0.1\r\n");
        Assert.Throws<InvalidOperationException>(() => SqlIslemleri.TekVeriOku("SELECT 1"));
    }
}
