/*
 * Runs SQL text against SQL Server with a connection string taken from a UDL file. Each call
 * builds a new command on its own new connection; VerileriTabloyaDoldur lets SqlDataAdapter open
 * and close it, while TekVeriOku and InsertUpdateDeleteYap open it themselves and close it in
 * finally. SQL errors are rethrown to the caller.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace VeriVegaBaglanti
{
    /// <summary>
    /// SQL las ilgili database deki işlemler yapan metotların toplandığı sınıf
    /// </summary>
    public static class SqlIslemleri
    {
        /// <summary>
        /// veriBaglanti.dll de kullanılan connection'un oluşturulma metodu
        /// </summary>
        /// <returns></returns>
        private static SqlConnection ConnectionOlustur()
        {
            string connectionString = "";
            // File.ReadAllLines throws if the file is absent, and that exception reaches every
            // caller.
            string[] satirlar = File.ReadAllLines("C:\\Program Files\\Common Files\\System\\Ole DB\\Data Links\\vegacon.udl");
            for (int i = 0; i < satirlar.Length; i++)
            {
                // The last line containing "Provider" wins; with no such line the connection
                // string stays empty.
                if (satirlar[i].Contains("Provider"))
                {
                    // SqlConnection rejects a Provider keyword, so this exact prefix is removed,
                    // e.g. "Provider=SQLOLEDB.1;Data Source=X" becomes "Data Source=X".
                    connectionString = satirlar[i].Replace("Provider=SQLOLEDB.1;", "");
                }
            }
            return new SqlConnection(connectionString);
        }

        /// <summary>
        /// Command'ın oluşturulma metodu
        /// </summary>
        /// <param name="sorgu"></param>
        /// <returns></returns>
        private static SqlCommand CommandOlustur(string sorgu)
        {
            // The connection is created closed; callers decide when it opens.
            return new SqlCommand(sorgu, ConnectionOlustur());
        }

        /// <summary>
        /// Gönderilen sorgu sonucu geri dönen tabloyu dolduran fonksiyon
        /// </summary>
        /// <returns></returns>
        public static DataTable VerileriTabloyaDoldur(string query)
        {
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter(CommandOlustur(query));
            try
            {
                // Fill opens the closed connection itself and closes it again afterwards.
                da.Fill(dt);
            }
            catch (SqlException se)
            {
                throw se;
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return dt;
        }

        public static string TekVeriOku(string sorgu)
        {
            SqlCommand command = CommandOlustur(sorgu);
            string sonuc = "";
            try
            {
                // The connection was just created, so it is closed and this branch runs.
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                    // No row gives null, which Convert turns into "".
                    sonuc = Convert.ToString(command.ExecuteScalar());
                }
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                if (command.Connection.State != ConnectionState.Closed)
                {
                    // Runs after success or failure, so the connection is released either way.
                    command.Connection.Close();
                }
            }

            return sonuc;
        }

        public static void InsertUpdateDeleteYap(string sorgu)
        {
            SqlCommand command = CommandOlustur(sorgu);
            try
            {
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                    // The affected-row count returned here is discarded.
                    command.ExecuteNonQuery();

                }
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                if (command.Connection.State != ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
        }
    }
}
