/*
 * Help dialog: its layout is built first, then ApplyLanguageToForm swaps in the current language's
 * texts.
 */
using System.Windows.Forms;

namespace FENDARIA
{
    /// <summary>
    /// 帮助窗口
    /// </summary>
    public partial class FormHelp : Form
    {
        public FormHelp()
        {
            InitializeComponent();
            LanguageManager.ApplyLanguageToForm(this);
        }
    }
}
