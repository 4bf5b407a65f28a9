using System.Windows.Forms;
using System.Data;

namespace VeriVegaBaglanti
{
    /// <summary>
    /// Veritabanı işlemlerinde comboboxları, listbox'ları veya form must liler deki gridleri doldurmada 
    /// kullanılan metotların bulunduğu sınıf
    /// </summary>
    public static class VeriBaglayici
    {
        /// <summary>
        /// Combobox doldurma komutu.
        /// </summary>
        /// <param name="cmb"></param>
        /// <param name="dt"></param>
        /// <param name="displayMember"></param>
        /// <param name="valueMember"></param>
        public static void ComboBoxDoldur(ComboBox cmb, DataTable dt, string displayMember, string valueMember)
        {
            // displayMember and valueMember must be column names of dt for the list to show and
            // return the intended fields.
            cmb.DataSource = dt;
            cmb.DisplayMember = displayMember;
            cmb.ValueMember = valueMember;
        }

        /// <summary>
        ///  Listbox doldurma komutu.
        /// </summary>
        /// <param name="lsb"></param>
        /// <param name="dt"></param>
        /// <param name="displayMember"></param>
        /// <param name="valueMember"></param>
        public static void ListBoxDoldur(ListBox lsb, DataTable dt, string displayMember, string valueMember)
        {
            // Same binding as ComboBoxDoldur; the list follows later changes to dt.
            lsb.DataSource = dt;
            lsb.DisplayMember = displayMember;
            lsb.ValueMember = valueMember;
        }

        /// <summary>
        /// Gridview doldurma komutu
        /// </summary>
        /// <param name="gv"></param>
        /// <param name="dt"></param>
        public static void GridDoldur(DataGridView gv, DataTable dt)
        {
            // Columns are generated from dt, and edits in the grid write back to it.
            gv.DataSource = dt;
        }
    }
}
