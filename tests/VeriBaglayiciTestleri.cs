/*
 * Fills a combo box, a list box and a grid from one two-row table on a shown form. It then checks
 * the displayed text, the selected values and the row contents.
 */
using System.Data;
using System.Windows.Forms;
using VeriVegaBaglanti;
using Xunit;

public class VeriBaglayiciTestleri
{
    [Fact]
    public void KontrollerTablodanDolar()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Id", typeof(int));
        dt.Columns.Add("Ad", typeof(string));
        dt.Rows.Add(7, "Ankara");
        dt.Rows.Add(9, "İzmir");

        using (Form form = new Form())
        {
            ComboBox cmb = new ComboBox();
            ListBox lsb = new ListBox();
            // Turning off the new-row line keeps the grid's row count equal to the table's two
            // rows.
            DataGridView gv = new DataGridView { AllowUserToAddRows = false };
            form.Controls.AddRange(new Control[] { cmb, lsb, gv });
            // Showing the form gives the controls a binding context, which the list bindings need.
            form.Show();

            VeriBaglayici.ComboBoxDoldur(cmb, dt, "Ad", "Id");
            VeriBaglayici.ListBoxDoldur(lsb, dt, "Ad", "Id");
            VeriBaglayici.GridDoldur(gv, dt);

            Assert.Equal("İzmir", cmb.GetItemText(cmb.Items[1]));
            // The combo box selects the first row by itself, so its value is that row's Id.
            Assert.Equal(7, cmb.SelectedValue);
            lsb.SelectedIndex = 1;
            Assert.Equal("İzmir", lsb.Text);
            Assert.Equal(9, lsb.SelectedValue);
            Assert.Equal(2, gv.Rows.Count);
            Assert.Equal("Ankara", gv.Rows[0].Cells["Ad"].Value);
        }
    }
}
