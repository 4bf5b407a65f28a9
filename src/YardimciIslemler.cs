using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net;

namespace VeriVegaBaglanti
{
    /// <summary>
    /// Static helpers for registry settings, e-mail, random codes, MD5 text and string padding.
    /// </summary>
    public static class YardimciIslemler
    {
        /// <summary>
        /// Bilgisayarın kayıtlar defterine bir anahtar/değer çifti ekler.
        /// </summary>
        /// <param name="anahtarAdi"> Kayıtlara eklenmek istenen anahtarın adı </param>
        /// <param name="deger"> Anahtarın değeri</param>
        /// <returns>Anahtar eklenmişse true döndürülür, eğer hata olmuşsa false döndürülür.</returns>
        public static bool RegistryeYaz(string anahtarAdi, string deger)
        {
            try
            {
                // Settings live under HKLM\SOFTWARE\<ProductName>, which writing needs rights to.
                RegistryKey rkLocalMachine = Registry.LocalMachine;
                // OpenSubKey does not create the key; if it is absent this returns null and
                // SetValue throws, so the method returns false.
                RegistryKey rkSOFTWARE = rkLocalMachine.OpenSubKey("SOFTWARE\\" + Application.ProductName, true);
                // Names are stored upper-cased; RegistrydenOku upper-cases too, so lookups ignore
                // the caller's casing.
                rkSOFTWARE.SetValue(anahtarAdi.ToUpper(), deger);
                return true;
            }
            catch (Exception)
            {
                // Any failure, missing key or denied access alike, becomes false with no detail.
                return false;
            }
        }

        /// <summary>
        /// Bilgisayarın kayıtlar defterinde anahtarın değerini okur.
        /// </summary>
        /// <param name="anahtarAdi"> Kayıtlarda değeri öğrenilmek istenen anahtarın adı </param>
        /// <returns>Anahtarın değeri</returns>
        public static string RegistrydenOku(string anahtarAdi)
        {
            RegistryKey rkLocalMachine = Registry.LocalMachine;
            RegistryKey rkSOFTWARE = rkLocalMachine.OpenSubKey("SOFTWARE\\" + Application.ProductName);
            // A missing product key is reported as null, the same as a missing value.
            if (rkSOFTWARE == null)
            {
                return null;
            }
            object nesne = rkSOFTWARE.GetValue(anahtarAdi.ToUpper());
            return nesne == null ? null : nesne.ToString();
        }

        /// <summary>
        /// Email gönderen fonksiyon
        /// </summary>
        /// <param name="smtpHost"></param>
        /// <param name="smtpPort"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="p_from"></param>
        /// <param name="p_to"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="yollanacakDosyalarinYollari"></param>
        public static void MailGonder(string smtpHost, int smtpPort, string userName, string password, string p_from, string p_to,
           string subject, string body, string[] yollanacakDosyalarinYollari)
        {
            //burada mail sunucuları ve portları veriliyor
            SmtpClient smtpClient = new SmtpClient(smtpHost, smtpPort);
            //userName e mail gönderilecek hesaptaki email adresi olmalı
            smtpClient.Credentials = new NetworkCredential(userName, password);
            // SSL is always on, so the server and port must accept a secure connection.
            smtpClient.EnableSsl = true;
            //gönderenin kim olduğu veriliyor
            MailAddress siteAdresi = new MailAddress(p_from);
            //alıcı kim
            MailAddress aliciAdresi = new MailAddress(p_to);

            // The message carries exactly one sender and one recipient; p_to must be a single
            // valid address or MailAddress throws.
            MailMessage mailMesajı = new MailMessage(siteAdresi, aliciAdresi);
            mailMesajı.Subject = subject;
            mailMesajı.Body = body;
            //mesaj gövdesi html formatında mı
            mailMesajı.IsBodyHtml = true;

            //şayet mail eklenecekse aşağıdaki kod çalışır
            if (yollanacakDosyalarinYollari != null)
            {
                // Each path is opened as it is added, so a missing file throws before anything is
                // sent.
                for (int i = 0; i < yollanacakDosyalarinYollari.Length; i++)
                {
                    //ekler full path e göre verilmeli
                    Attachment ek = new Attachment(yollanacakDosyalarinYollari[i]);
                    mailMesajı.Attachments.Add(ek);
                }
            }
            // Sends synchronously; SMTP errors reach the caller unhandled. The message, its
            // attachments (their open files) and the client are disposed either way.
            using (smtpClient)
            using (mailMesajı)
                smtpClient.Send(mailMesajı);

        }

        /// <summary>
        /// 8 haneli random sayısal sayı üretir
        /// </summary>
        /// <returns></returns>
        public static string GenerateRandomCode()
        {
            // Returned as text because the code may start with zeros, e.g. "00731942".
            return GetRandomString(8, "0123456789");
        }

        /// <summary>
        /// Belirlenen haneli, sayı harf kombinasyonunda rastgele
        /// bir ata üretir.
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GetRandomAlphanumericString(int length)
        {
            // 62 symbols: 26 upper, 26 lower, 10 digits.
            const string alphanumericCharacters =
                "ABCDEFGHIJKLMNOPQRSTUVWXYZ" +
                "abcdefghijklmnopqrstuvwxyz" +
                "0123456789";
            return GetRandomString(length, alphanumericCharacters);
        }

        /// <summary>
        /// Builds a string of the given length from a cryptographic random source; length 0 gives
        /// "".
        /// </summary>
        public static string GetRandomString(int length, IEnumerable<char> characterSet)
        {
            if (length < 0)
                throw new ArgumentException("length must not be negative", "length");
            // Eight random bytes are used per character, so length * 8 must fit in an int.
            if (length > int.MaxValue / 8) // 268,435,455
                throw new ArgumentException("length is too big", "length");
            if (characterSet == null)
                throw new ArgumentNullException("characterSet");
            // Duplicates are removed so a repeated character in the set gets no extra weight.
            var characterArray = characterSet.Distinct().ToArray();
            if (characterArray.Length == 0)
                throw new ArgumentException("characterSet must not be empty", "characterSet");

            var bytes = new byte[length * 8];
            new RNGCryptoServiceProvider().GetBytes(bytes);
            var result = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Each character takes its own 8-byte slice; e.g. length 3 uses bytes 0-7, 8-15
                // and 16-23.
                ulong value = BitConverter.ToUInt64(bytes, i * 8);
                // The 64-bit value is reduced to an index into the set, e.g. 1234 % 10 picks '4'
                // from digits.
                result[i] = characterArray[value % (uint)characterArray.Length];
            }
            return new string(result);
        }

        /// <summary>
        /// Gönderilen ifadeyi md5 olarak şifreler
        /// </summary>
        /// <param name="sifrelenecekIfade"></param>
        /// <returns></returns>
        public static string Md5Sifrele(string sifrelenecekIfade)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.Default is the machine's ANSI code page, so the same text can hash
            // differently on machines with other code pages.
            byte[] dataMd5 = Encoding.Default.GetBytes(sifrelenecekIfade);
            byte[] sonuc = md5.ComputeHash(dataMd5);
            // Gives 16 bytes as upper-case hex pairs joined by hyphens, a 47-character string.
            return BitConverter.ToString(sonuc);
        }

        /// <summary>
        ///  Stringi istenilen tarafdan istenilen miktarda istenilen karakterle tamalar
        /// </summary>
        /// <param name="neyiTamamla">Tamamlanacak ifade</param>
        /// <param name="kacaTamamla">Tamamlanacak karakter sayısı</param>
        /// <param name="neIleTamamla">Eklenecek karakter</param>
        /// <param name="nereyeTamamla">"başa" ise baştan, değilse sondan tamamlanır</param>
        /// <returns></returns>
        public static string StringTamamla(string neyiTamamla, int kacaTamamla, string neIleTamamla, string nereyeTamamla)
        {
            // Only the exact lowercase Turkish "başa" pads at the front; any other value pads at
            // the end.
            if (nereyeTamamla == "başa")
            {
                // Each pass inserts at index 0, so it prepends. The loop runs
                // kacaTamamla minus the original length times, e.g. ("42", 5, "0", "başa") gives
                // "00042". A multi-character neIleTamamla makes the result longer than
                // kacaTamamla.
                for (int i = neyiTamamla.Length; i < kacaTamamla; i++)
                    neyiTamamla = neyiTamamla.Insert(0, neIleTamamla);
            }
            else
            {
                // i always equals the current length, so each pass appends. A string already at or
                // beyond kacaTamamla is returned unchanged.
                for (int i = neyiTamamla.Length; i < kacaTamamla; i++)
                    neyiTamamla = neyiTamamla.Insert(i, neIleTamamla);
            }
            return neyiTamamla;
        }
    }
}
