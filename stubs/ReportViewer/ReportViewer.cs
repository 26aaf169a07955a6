// Stand-in for Microsoft.Reporting.WinForms.ReportViewer: the report viewer control is a renderer
// that no package serves for net48 under Mono. This plain control only lets the project's report
// window be built and shown; RefreshReport renders nothing.
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        public void RefreshReport()
        {
            Invalidate();
        }
    }
}
