/*
 * Runs one query built from all command-line arguments joined by spaces, then shows the result in
 * a grid that fills the window and in a drop-down list docked above it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using VeriVegaBaglanti;

namespace Ornek
{
    /// <summary>
    /// Komut satırındaki SQL'i çalıştırır, sonucu bir grid'de ve ilk iki sütunla doldurulan combobox'ta gösterir.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            DataTable dt = SqlIslemleri.VerileriTabloyaDoldur(string.Join(" ", args));

            Form form = new Form { Text = "Örnek", Width = 600, Height = 400 };
            DataGridView gv = new DataGridView { Dock = DockStyle.Fill };
            ComboBox cmb = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            form.Controls.Add(gv);
            form.Controls.Add(cmb);
            VeriBaglayici.GridDoldur(gv, dt);
            // The result needs at least two columns: the first column is displayed and the second
            // becomes the value.
            VeriBaglayici.ComboBoxDoldur(cmb, dt, dt.Columns[0].ColumnName, dt.Columns[1].ColumnName);
            Application.Run(form);
        }
    }
}
