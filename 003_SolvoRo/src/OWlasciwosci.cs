/*
 * Modal dialog that shows any object in a property grid for editing; Zapisz closes with OK, Anuluj
 * with Cancel.
 */
using System.Windows.Forms;

namespace SolvoRo.WCF.Host;



public partial class OWlasciwosci : Form
{
        
        public OWlasciwosci()
        {
                InitializeComponent();
        }
        
        public OWlasciwosci(object pObiekt)
                : this()
        {
            
                // The grid edits the passed object directly.
                _wlasciwosci.SelectedObject = pObiekt;

        }

}
