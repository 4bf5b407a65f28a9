// SQL Server yerine geçen deneme sunucusu (stand-in). Mono'nun SqlClient'ının bu kütüphanenin üç SQL işi
// için konuştuğu kadar TDS bilir: şifresiz PRELOGIN, LOGIN7 ve SQL batch. Her batch olduğu gibi, bütün
// bağlantıların paylaştığı tek bir SQLite dosyasına verilir; sütunlar, satırlar, etkilenen satır sayısı
// ve hata SQLite'tan gelir.
// Kullanım: dotnet run --project stubs/SqlSunucu -- PORT VERITABANI.db
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

var dinleyici = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
dinleyici.Start();
Console.WriteLine("hazir");
while (true)
{
    var istemci = dinleyici.AcceptTcpClient();
    _ = Task.Run(() =>
    {
        // Bağlantı istemci kapatınca okuma hatasıyla biter.
        try { Baglanti(istemci.GetStream()); } catch (Exception) { } finally { istemci.Close(); }
    });
}

void Baglanti(NetworkStream ag)
{
    using var db = new SqliteConnection("Data Source=" + args[1]);
    db.Open();
    while (true)
    {
        var (tip, veri) = MesajOku(ag);
        var cevap = new MemoryStream();
        var w = new BinaryWriter(cevap, Encoding.Unicode);
        if (tip == 0x12) // PRELOGIN: VERSION ve ENCRYPTION 0x02 (şifreleme yok)
            w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
        else if (tip == 0x10) // LOGIN7: içeriği okunmaz, LOGINACK (TDS 7.4) ve DONE döner
        {
            w.Write((byte)0xAD); w.Write((short)(1 + 4 + 1 + 2 * 9 + 4));
            w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVarchar(w, "SqlSunucu"); w.Write(16);
            Done(w, 0, 0, 0);
        }
        else if (tip == 0x01) // SQL batch: önce ALL_HEADERS, sonra UTF-16 SQL metni
        {
            int n = BitConverter.ToInt32(veri, 0);
            Batch(db, w, Encoding.Unicode.GetString(veri, n, veri.Length - n));
        }
        else continue;
        Gonder(ag, cevap.ToArray());
    }
}

void Batch(SqliteConnection db, BinaryWriter w, string sql)
{
    // Sonuçlar önce tampona yazılır; bir hata olursa yalnızca hata gider.
    var tampon = new MemoryStream();
    try
    {
        long once = ToplamDegisen(db);
        using var komut = new SqliteCommand(sql, db);
        using var r = komut.ExecuteReader();
        do { if (r.FieldCount > 0) Sonuc(r, new BinaryWriter(tampon, Encoding.Unicode)); } while (r.NextResult());
        r.Close();
        w.Write(tampon.ToArray());
        Done(w, r.RecordsAffected >= 0 ? 0x10 : 0, 0, ToplamDegisen(db) - once);
    }
    catch (Exception e)
    {
        // ERROR (sınıf 16) ve ardından DONE_ERROR: istemcide SqlException olur.
        string mesaj = e.Message;
        w.Write((byte)0xAA); w.Write((short)(4 + 1 + 1 + 2 + 2 * mesaj.Length + 1 + 2 * 9 + 1 + 4));
        w.Write(e is SqliteException se ? se.SqliteErrorCode : 0); w.Write((byte)1); w.Write((byte)16);
        w.Write((short)mesaj.Length); w.Write(mesaj.ToCharArray());
        BVarchar(w, "SqlSunucu"); BVarchar(w, ""); w.Write(1);
        Done(w, 2, 0, 0);
    }
}

// SQLite DDL'den sonra eski sayıyı bildirdiği için etkilenen satırlar total_changes() farkından bulunur.
long ToplamDegisen(SqliteConnection db) => (long)new SqliteCommand("SELECT total_changes()", db).ExecuteScalar()!;

void Sonuc(SqliteDataReader r, BinaryWriter s)
{
    var satirlar = new List<object[]>();
    while (r.Read()) { var v = new object[r.FieldCount]; r.GetValues(v); satirlar.Add(v); }
    // Sütun türü değerlerinden seçilir: hepsi tamsayıysa bigint, sayıysa float, değilse nvarchar(max).
    var turler = new byte[r.FieldCount];
    s.Write((byte)0x81); s.Write((short)r.FieldCount);
    for (int i = 0; i < r.FieldCount; i++)
    {
        var dolu = satirlar.Select(v => v[i]).Where(d => d is not DBNull).ToList();
        turler[i] = dolu.Count == 0 ? (byte)0xE7 : dolu.All(d => d is long) ? (byte)0x26 : dolu.All(d => d is long or double) ? (byte)0x6D : (byte)0xE7;
        s.Write(0); s.Write((short)1); s.Write(turler[i]); // UserType, Flags (NULL olabilir), tür
        if (turler[i] == 0xE7) { s.Write((ushort)0xFFFF); s.Write(new byte[] { 9, 4, 0xD0, 0, 0x34 }); }
        else s.Write((byte)8);
        BVarchar(s, r.GetName(i));
    }
    foreach (var v in satirlar)
    {
        s.Write((byte)0xD1);
        for (int i = 0; i < v.Length; i++)
        {
            if (turler[i] == 0xE7) // PLP: toplam uzunluk, tek parça, 0 sonlandırıcı
            {
                if (v[i] is DBNull) { s.Write(-1L); continue; }
                var b = Encoding.Unicode.GetBytes(Convert.ToString(v[i], CultureInfo.InvariantCulture)!);
                s.Write((long)b.Length);
                if (b.Length > 0) { s.Write(b.Length); s.Write(b); }
                s.Write(0);
            }
            else if (v[i] is DBNull) s.Write((byte)0);
            else { s.Write((byte)8); if (turler[i] == 0x26) s.Write((long)v[i]); else s.Write(Convert.ToDouble(v[i])); }
        }
    }
    Done(s, 0x11, 0xC1, satirlar.Count);
}

void Done(BinaryWriter w, int durum, int komut, long adet)
{
    w.Write((byte)0xFD); w.Write((short)durum); w.Write((short)komut); w.Write(adet);
}

void BVarchar(BinaryWriter w, string metin)
{
    w.Write((byte)metin.Length); w.Write(metin.ToCharArray());
}

(byte, byte[]) MesajOku(Stream ag)
{
    var veri = new MemoryStream();
    var baslik = new byte[8];
    do
    {
        ag.ReadExactly(baslik);
        var govde = new byte[(baslik[2] << 8 | baslik[3]) - 8];
        ag.ReadExactly(govde);
        veri.Write(govde);
    } while ((baslik[1] & 1) == 0);
    return (baslik[0], veri.ToArray());
}

// Cevap 0x04 paketleriyle gider; sonuncusunun durumu 0x01'dir.
void Gonder(Stream ag, byte[] veri)
{
    for (int i = 0, no = 1; ; i += 4000, no++)
    {
        int n = Math.Min(4000, veri.Length - i);
        bool son = i + n == veri.Length;
        ag.Write([0x04, (byte)(son ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)no, 0]);
        ag.Write(veri, i, n);
        if (son) break;
    }
}
