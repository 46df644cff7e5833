using System;
using System.Windows.Forms;

namespace MelsaRia.X9Lib
{
    /// <summary>
    /// The progress dialog X9Lib shows while a long native call reports its items; Cancel asks the
    /// call to stop at the next callback. The window is made on first use, so a service or console
    /// caller that never shows it needs no desktop.
    /// </summary>
    class FormProgress
    {
        private Form form;
        private ProgressBar bar;
        private Label label;
        internal bool cancelled;

        internal ProgressBar progressBarItems { get { Create(); return bar; } }
        internal Label labelProgress { get { Create(); return label; } }

        public void Show() { Create(); form.Show(); }
        public void Update() { if (form != null) form.Update(); }
        public void Hide() { if (form != null) form.Hide(); }

        private void Create()
        {
            if (form != null)
                return;
            form = new Form { Text = "X9Lib", Height = 130 };
            bar = new ProgressBar { Dock = DockStyle.Top };
            label = new Label { Dock = DockStyle.Top };
            Button buttonCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            buttonCancel.Click += (s, e) => cancelled = true;
            form.Controls.AddRange(new Control[] { buttonCancel, label, bar });
        }
    }
}
